/*
 * Targets api/SellCatOutDepot/ShowDataFromYKCurSearch under ServerAddress and passes the integers
 * serId and billId.
 */
namespace WMS.Core.Request
{
    public class ShowDataFromYKCurSearchRequest : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/SellCatOutDepot/ShowDataFromYKCurSearch";
            }
        }

        public int serId { get; set; }

        public int billId { get; set; }
    }
}
