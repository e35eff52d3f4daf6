/*
 * Request for the GetClintSeurLabelInfo route carrying CorpId and PostSource as int query pairs.
 * An unset value is sent as 0.
 */
using WMS.Core.Attributes;
using WMS.Core.Entity;
using WMS.Core.Query;
using WMS.Dto;

namespace WMS.Core.Request
{
    public class GetClintSeurLabelInfo: BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/SellCatOutDepot/GetClintSeurLabelInfo";
            }
        }
        public int CorpId { get; set; }
        public int PostSource { get; set; }
    }
}
