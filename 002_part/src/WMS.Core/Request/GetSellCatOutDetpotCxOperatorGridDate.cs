/*
 * Request for the GetSellCatOutDetpotCxOperatorGridDate route. Unlike the CxGridDate request, it
 * sends two ints, SrvId and BillId, as query pairs rather than a search object.
 */
using WMS.Core.Attributes;
using WMS.Core.Entity;
using WMS.Core.Query;
using WMS.Dto;

namespace WMS.Core.Request
{
    public class GetSellCatOutDetpotCxOperatorGridDate: BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/SellCatOutDepot/GetSellCatOutDetpotCxOperatorGridDate";
            }
        }
        public int SrvId { get; set; }

        public int BillId { get; set; }
    }
}
