/*
 * Calls api/SellCatOutDepot/FhEbpLog on ServerAddress with serId and billId plus a key string.
 */
namespace WMS.Core.Request
{
    public class FhEbpLogRequest : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/SellCatOutDepot/FhEbpLog";
            }
        }

        public int serId { get; set; }

        public int billId { get; set; }

        public string key { get; set; }
    }
}
