/*
 * Addresses api/SellCatOutDepot/FHEbpSave under ServerAddress and carries one TableJson object in
 * tbInfo, which is null until assigned.
 */
using WMS.Core.Entity;

namespace WMS.Core.Request
{
    public class FHEbpSaveRequest : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/SellCatOutDepot/FHEbpSave";
            }
        }

        public TableJson tbInfo { get; set; }
    }
}
