/*
 * Calls api/SellCatOutDepot/ShowDataFromCurSearch on ServerAddress with serId and billId; the YK
 * variant has the same shape.
 */
namespace WMS.Core.Request
{
    public class ShowDataFromCurSearchRequest : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/SellCatOutDepot/ShowDataFromCurSearch";
            }
        }

        public int serId { get; set; }

        public int billId { get; set; }
    }
}
