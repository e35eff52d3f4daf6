/*
 * Calls api/SellCatOutDepot/FhRet on ServerAddress with serId, billId and empId, all integers that
 * default to 0.
 */
namespace WMS.Core.Request
{
    public class FhRetRequest : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/SellCatOutDepot/FhRet";
            }
        }

        public int serId { get; set; }

        public int billId { get; set; }

        public int empId { get; set; }
    }
}
