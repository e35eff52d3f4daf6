/*
 * Calls api/SellCatOutDepot/ShowDataFromYKFZR on ServerAddress with a depot_Id integer, which is 0
 * when not set.
 */
namespace WMS.Core.Request
{
    public class ShowDataFromYKFZRRequest : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/SellCatOutDepot/ShowDataFromYKFZR";
            }
        }

        public int depot_Id { get; set; }
    }
}
