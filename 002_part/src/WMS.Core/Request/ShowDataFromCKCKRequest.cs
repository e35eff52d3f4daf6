/*
 * Request for api/SellCatOutDepot/ShowDataFromCKCK on ServerAddress that adds no parameters of its
 * own.
 */
namespace WMS.Core.Request
{
    public class ShowDataFromCKCKRequest : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/SellCatOutDepot/ShowDataFromCKCK";
            }
        }
    }
}
