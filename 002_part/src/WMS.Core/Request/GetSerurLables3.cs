/*
 * Request for the GetSerurLables3 route. SerId, BillId and BillCode all become query pairs; the
 * string is URL-encoded and sent empty when null.
 */
using WMS.Core.Attributes;
using WMS.Core.Entity;
using WMS.Core.Query;
using WMS.Dto;

namespace WMS.Core.Request
{
    public class GetSerurLables3: BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/SellCatOutDepot/GetSerurLables3";
            }
        }

        public int SerId { get; set; }

        public int BillId { get; set; }

        public string BillCode { get; set; }
    }
}
