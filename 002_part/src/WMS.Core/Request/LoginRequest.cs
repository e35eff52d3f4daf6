/*
 * Request for api/Account/Login. account and password are plain strings, so both are sent
 * URL-encoded in the query string, not in a body.
 */
using WMS.Core.Attributes;
using WMS.Core.Query;
using WMS.Core.Entity;

namespace WMS.Core.Request
{
    public class LoginRequest : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/Account/Login";
            }
        }

        public string? account { get; set; }
        public string? password { get; set; }
    }
}
