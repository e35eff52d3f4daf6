/*
 * Addresses api/SellCatOutDepot/FHSave under ServerAddress and sends one TableJson object through
 * tbInfo.
 */
using WMS.Core.Entity;

namespace WMS.Core.Request
{
    public class FHSaveRequest : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/SellCatOutDepot/FHSave";
            }
        }

        public TableJson tbInfo { get; set; }
    }
}
