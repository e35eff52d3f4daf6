/*
 * Request for api/Account/IsAllowDo carrying UserId and Power, both sent as query pairs. Power is
 * URL-encoded and sent empty when null.
 */
using WMS.Core.Attributes;
using WMS.Core.Entity;
using WMS.Core.Query;
using WMS.Dto;

namespace WMS.Core.Request
{
    public class IsAllowDo: BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/Account/IsAllowDo";
            }
        }
        public int UserId { get; set; }
        public string Power { get; set; }
    }
}
