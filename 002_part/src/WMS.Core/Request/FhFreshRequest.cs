/*
 * The route is ServerAddress plus api/SellCatOutDepot/FhFresh; serId, billId and empId are the
 * three integers it carries.
 */
namespace WMS.Core.Request
{
    public class FhFreshRequest : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/SellCatOutDepot/FhFresh";
            }
        }

        public int serId { get; set; }

        public int billId { get; set; }

        public int empId { get; set; }
    }
}
