/*
 * Request for api/Account/GetSyPropertyByPptNo with one string, PptNo, sent as a URL-encoded query
 * pair, empty when null.
 */
using WMS.Core.Attributes;
using WMS.Core.Entity;
using WMS.Core.Query;
using WMS.Dto;

namespace WMS.Core.Request
{
    public class GetSyPropertyByPptNo: BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/Account/GetSyPropertyByPptNo";
            }
        }
        public string PptNo { get; set; }
    }
}
