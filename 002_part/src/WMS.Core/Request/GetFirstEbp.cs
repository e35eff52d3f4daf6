/*
 * Request for the GetFirstEbp route with BillId and SrvId, both sent as query pairs and defaulting
 * to 0 when not set.
 */
using WMS.Core.Attributes;
using WMS.Core.Entity;
using WMS.Core.Query;
using WMS.Dto;

namespace WMS.Core.Request
{
    public class GetFirstEbp: BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/SellCatOutDepot/GetFirstEbp";
            }
        }

        public int BillId { get; set; }

        public int SrvId { get; set; }
    }
}
