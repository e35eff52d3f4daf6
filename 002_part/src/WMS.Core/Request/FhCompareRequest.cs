/*
 * Targets api/SellCatOutDepot/FhCompare under ServerAddress with the integers serId and billId,
 * each of which is 0 when left unset.
 */
namespace WMS.Core.Request
{
    public class FhCompareRequest : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/SellCatOutDepot/FhCompare";
            }
        }

        public int serId { get; set; }

        public int billId { get; set; }
    }
}
