/*
 * Request for api/Account/GetServer. The nullable serverId is sent as serverId= with no text when
 * it is null.
 */
using WMS.Core.Attributes;
using WMS.Core.Query;
using WMS.Core.Entity;

namespace WMS.Core.Request
{
    public class GetServerRequest : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/Account/GetServer";
            }
        }

        public string? serverId { get; set; }
    }
}
