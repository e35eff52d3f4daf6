/*
 * Targets api/Account/LoginValid under ServerAddress, a route that differs from the class name,
 * and sends a UserArgs object.
 */
using WMS.Core.Common;

namespace WMS.Core.Request
{
    public class UserLoginValidRequest : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/Account/LoginValid";
            }
        }

        public UserArgs args { get; set; }
    }
}
