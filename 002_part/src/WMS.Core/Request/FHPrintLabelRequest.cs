/*
 * Calls api/SellCatOutDepot/FHPrintLabel on ServerAddress and passes the integers serId and billId
 * together with a billCode string.
 */
namespace WMS.Core.Request
{
    public class FHPrintLabelRequest : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/SellCatOutDepot/FHPrintLabel";
            }
        }

        public int serId { get; set; }

        public int billId { get; set; }

        public string billCode { get; set; }
    }
}
