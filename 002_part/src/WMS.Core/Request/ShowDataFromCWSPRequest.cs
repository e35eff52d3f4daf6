/*
 * Targets api/SellCatOutDepot/ShowDataFromCWSP under ServerAddress and declares no fields of its
 * own.
 */
namespace WMS.Core.Request
{
    public class ShowDataFromCWSPRequest : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/SellCatOutDepot/ShowDataFromCWSP";
            }
        }
    }
}
