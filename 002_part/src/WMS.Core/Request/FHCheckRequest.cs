/*
 * Targets api/SellCatOutDepot/FHCheck under ServerAddress and passes the integer pair serId and
 * billId.
 */
namespace WMS.Core.Request
{
    public class FHCheckRequest : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/SellCatOutDepot/FHCheck";
            }
        }

        public int serId { get; set; }

        public int billId { get; set; }
    }
}
