/*
 * Targets api/SellCatOutDepot/FhPrewSave under ServerAddress with the integer fields serId and
 * billId.
 */
namespace WMS.Core.Request
{
    public class FhPrewSaveRequest : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/SellCatOutDepot/FhPrewSave";
            }
        }

        public int serId { get; set; }

        public int billId { get; set; }
    }
}
