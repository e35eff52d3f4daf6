/*
 * The route joins ServerAddress with api/SellCatOutDepot/FHSeurSave; a single TableJson in tbInfo
 * is the data it carries.
 */
using WMS.Core.Entity;

namespace WMS.Core.Request
{
    public class FHSeurSaveRequest : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/SellCatOutDepot/FHSeurSave";
            }
        }

        public TableJson tbInfo { get; set; }
    }
}
