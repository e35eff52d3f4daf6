/*
 * Targets api/SellCatOutDepot/FhEditOk2 under ServerAddress and sends a single tpsLabel string.
 */
namespace WMS.Core.Request
{
    public class FhEditOk2Request : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/SellCatOutDepot/FhEditOk2";
            }
        }

        public string tpsLabel { get; set; }
    }
}
