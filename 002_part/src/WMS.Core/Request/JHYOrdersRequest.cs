/*
 * Targets api/SellCatOutDepot/JHYOrders under ServerAddress with a single empId integer.
 */
namespace WMS.Core.Request
{
    public class JHYOrdersRequest : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/SellCatOutDepot/JHYOrders";
            }
        }

        public int empId { get; set; }
    }
}
