/*
 * Calls api/Account/GetCsToken on ServerAddress with an account string as its one parameter.
 */
namespace WMS.Core.Request
{
    public class GetCsTokenRequest : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/Account/GetCsToken";
            }
        }

        public string account { get; set; }
    }
}
