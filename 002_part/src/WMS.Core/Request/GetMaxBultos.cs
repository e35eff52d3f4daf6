/*
 * Request for the GetMaxBultos route carrying BillId and SrvId, which BaseRequest writes as query
 * pairs named after the properties.
 */
using WMS.Core.Attributes;
using WMS.Core.Entity;
using WMS.Core.Query;

namespace WMS.Core.Request
{
    public class GetMaxBultos : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/SellCatOutDepot/GetMaxBultos";
            }
        }
        public int BillId { get; set; }
        public int SrvId { get; set; }
    }
}
