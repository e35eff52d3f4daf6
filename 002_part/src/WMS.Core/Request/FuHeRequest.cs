/*
 * Targets api/SellCatOutDepot/FuHe under ServerAddress with two integer id pairs: serId and
 * billId, and the xs_-prefixed serId and billId.
 */
namespace WMS.Core.Request
{
    public class FuHeRequest : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/SellCatOutDepot/FuHe";
            }
        }

        public int serId { get; set; }

        public int billId { get; set; }

        public int xs_serId { get; set; }

        public int xs_billId { get; set; }
    }
}
