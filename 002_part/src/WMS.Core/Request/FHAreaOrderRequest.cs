/*
 * Targets api/SellCatOutDepot/FHAreaOrder under ServerAddress; srv_Id and bill_Id are its two
 * integer parameters, and both are 0 unless set.
 */
namespace WMS.Core.Request
{
    public class FHAreaOrderRequest : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/SellCatOutDepot/FHAreaOrder";
            }
        }

        public int srv_Id { get; set; }

        public int bill_Id { get; set; }
    }
}
