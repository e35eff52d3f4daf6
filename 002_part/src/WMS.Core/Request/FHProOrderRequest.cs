/*
 * Targets api/SellCatOutDepot/FHProOrder under ServerAddress with rv_Id as its one integer
 * parameter.
 */
namespace WMS.Core.Request
{
    public class FHProOrderRequest : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/SellCatOutDepot/FHProOrder";
            }
        }

        public int rv_Id { get; set; }
    }
}
