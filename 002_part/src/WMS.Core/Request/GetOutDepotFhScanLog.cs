/*
 * Request for the GetOutDepotFhScanLog route with one int, Id, sent as a query pair, and 0 if
 * never set.
 */
using WMS.Core.Attributes;
using WMS.Core.Entity;
using WMS.Core.Query;

namespace WMS.Core.Request
{
    public class GetOutDepotFhScanLog : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/SellCatOutDepot/GetOutDepotFhScanLog";
            }
        }
        public int Id { get; set; }
    }
}
