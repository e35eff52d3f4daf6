/*
 * Calls api/SellCatOutDepot/FHAway on ServerAddress with one employee Id, which is 0 when not set.
 */
namespace WMS.Core.Request
{
    public class FHAwayRequest : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/SellCatOutDepot/FHAway";
            }
        }

        public int empId { get; set; }
    }
}
