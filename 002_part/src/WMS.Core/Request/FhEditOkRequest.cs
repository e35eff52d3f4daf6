/*
 * Calls api/SellCatOutDepot/FhEditOk on ServerAddress and passes serId and billId as integers.
 */
namespace WMS.Core.Request
{
    public class FhEditOkRequest : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/SellCatOutDepot/FhEditOk";
            }
        }

        public int serId { get; set; }

        public int billId { get; set; }
    }
}
