/*
 * Calls api/SellCatOutDepot/FhDetails on ServerAddress; serId and billId are the two integer
 * parameters it adds.
 */
namespace WMS.Core.Request
{
    public class FhDetailsRequest : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/SellCatOutDepot/FhDetails";
            }
        }

        public int serId { get; set; }

        public int billId { get; set; }
    }
}
