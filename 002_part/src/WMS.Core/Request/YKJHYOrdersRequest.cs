/*
 * Routes to api/SellCatOutDepot/JHYYKOrders on ServerAddress, where YK follows JHY, unlike in the
 * class name; empId is its one parameter.
 */
namespace WMS.Core.Request
{
    public class YKJHYOrdersRequest : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/SellCatOutDepot/JHYYKOrders";
            }
        }

        public int empId { get; set; }
    }
}
