/*
 * Calls api/SellCatOutDepot/FHFHOrders on ServerAddress with emp_Id as its single integer
 * parameter.
 */
namespace WMS.Core.Request
{
    public class FHFHOrdersRequest : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/SellCatOutDepot/FHFHOrders";
            }
        }

        public int emp_Id { get; set; }
    }
}
