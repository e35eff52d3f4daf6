/*
 * Request for api/SellCatOutDepot/FHBackOrder on ServerAddress that adds no parameters of its own.
 */
namespace WMS.Core.Request
{
    public class FHBackOrderRequest : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/SellCatOutDepot/FHBackOrder";
            }
        }
    }
}
