/*
 * Request for api/Menu/GetAuthList on ServerAddress; it sends no parameters of its own.
 */
namespace WMS.Core.Request
{
    public class AuthItemRequest : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/Menu/GetAuthList";
            }
        }
    }
}
