/*
 * Calls api/Account/GetToken on ServerAddress with one account string; GetCsTokenRequest has the
 * same shape but a different route.
 */
namespace WMS.Core.Request
{
    public class GetTokenRequest : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/Account/GetToken";
            }
        }

        public string account { get; set; }
    }
}
