/*
 * Request for the IsEbpByJh route that sends SrvId and BillId as int query pairs, each 0 when left
 * unset.
 */
using WMS.Core.Attributes;
using WMS.Core.Entity;
using WMS.Core.Query;
using WMS.Dto;

namespace WMS.Core.Request
{
    public class IsEbpByJh: BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/SellCatOutDepot/IsEbpByJh";
            }
        }

        public int SrvId { get; set; }

        public int BillId { get; set; }
    }
}
