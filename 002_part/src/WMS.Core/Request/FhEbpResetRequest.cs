/*
 * Calls api/SellCatOutDepot/FhEbpReset on ServerAddress with two integers, serId and billId, and
 * the billCode string.
 */
namespace WMS.Core.Request
{
    public class FhEbpResetRequest : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/SellCatOutDepot/FhEbpReset";
            }
        }

        public int serId { get; set; }

        public int billId { get; set; }

        public string billCode { get; set; }
    }
}
