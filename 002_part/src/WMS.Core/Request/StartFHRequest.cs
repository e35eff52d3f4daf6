/*
 * Targets api/SellCatOutDepot/StartFH under ServerAddress with empId as its only parameter.
 */
namespace WMS.Core.Request
{
    public class StartFHRequest : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/SellCatOutDepot/StartFH";
            }
        }

        public int empId { get; set; }
    }
}
