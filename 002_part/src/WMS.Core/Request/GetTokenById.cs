/*
 * Request for api/Account/GetTokenById with an int UserId sent as a query pair. 0 is sent if it is
 * never set.
 */
using WMS.Core.Attributes;
using WMS.Core.Entity;
using WMS.Core.Query;
using WMS.Dto;

namespace WMS.Core.Request
{
    public class GetTokenById:BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/Account/GetTokenById";
            }
        }
        public int UserId { get; set; }
    }
}
