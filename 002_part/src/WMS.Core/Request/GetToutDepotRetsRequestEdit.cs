/*
 * Sends the same ServerId and BillId query pairs as GetToutDepotRetsRequest, but to the
 * GetToutDepotRetsEdit route of SellCatOutDepot.
 */
using WMS.Core.Attributes;
using WMS.Core.Query;
using WMS.Core.Entity;

namespace WMS.Core.Request
{
    public class GetToutDepotRetsRequestEdit : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/SellCatOutDepot/GetToutDepotRetsEdit";
            }
        }

        public int ServerId { get; set; }

        public int BillId { get; set; }

    }
}
