/*
 * The route is ServerAddress plus api/SellCatOutDepot/FHEndSave; the payload is one TableJson in
 * tbInfo, which is null unless set.
 */
using WMS.Core.Entity;

namespace WMS.Core.Request
{
    public class FHEndSaveRequest : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/SellCatOutDepot/FHEndSave";
            }
        }

        public TableJson tbInfo { get; set; }
    }
}
