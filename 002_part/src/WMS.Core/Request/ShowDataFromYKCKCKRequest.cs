/*
 * Request for api/SellCatOutDepot/ShowDataFromYKCKCK on ServerAddress with no fields of its own.
 */
namespace WMS.Core.Request
{
    public class ShowDataFromYKCKCKRequest : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/SellCatOutDepot/ShowDataFromYKCKCK";
            }
        }
    }
}
