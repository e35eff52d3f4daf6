/*
 * Request for the FHEndEbpSave route carrying one TableJson. If tbInfo is null, it is sent as an
 * empty tbInfo query pair instead of a body.
 */
using WMS.Core.Attributes;
using WMS.Core.Query;
using WMS.Core.Entity;

namespace WMS.Core.Request
{
    public class FHEndEbpSaveRequest : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/SellCatOutDepot/FHEndEbpSave";
            }
        }

        public TableJson? tbInfo { get; set; }
    }
}
