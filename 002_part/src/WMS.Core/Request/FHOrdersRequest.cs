/*
 * Targets api/SellCatOutDepot/FHOrders under ServerAddress; emp_Id is the only field it adds.
 */
namespace WMS.Core.Request
{
    public class FHOrdersRequest : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/SellCatOutDepot/FHOrders";
            }
        }

        public int emp_Id { get; set; }
    }
}
