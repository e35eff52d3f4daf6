/*
 * Targets api/SellCatOutDepot/ShowDataFromFZR under ServerAddress with one depot_Id integer.
 */
namespace WMS.Core.Request
{
    public class ShowDataFromFZRRequest : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/SellCatOutDepot/ShowDataFromFZR";
            }
        }

        public int depot_Id { get; set; }
    }
}
