/*
 * The route is ServerAddress followed by api/SellCatOutDepot/FhEbpData, and the request carries
 * serId and billId as integers.
 */
namespace WMS.Core.Request
{
    public class FhEbpDataRequest : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/SellCatOutDepot/FhEbpData";
            }
        }

        public int serId { get; set; }

        public int billId { get; set; }
    }
}
