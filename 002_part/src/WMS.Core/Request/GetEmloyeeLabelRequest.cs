/*
 * Request for api/SellCatOutDepot/GetEmloyeeLabel on ServerAddress, with no fields beyond those of
 * BaseRequest.
 */
namespace WMS.Core.Request
{
    public class GetEmloyeeLabelRequest : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/SellCatOutDepot/GetEmloyeeLabel";
            }
        }
    }
}
