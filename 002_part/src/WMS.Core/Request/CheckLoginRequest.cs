/*
 * Calls api/Account/CheckLogin on ServerAddress with an employee code as its only parameter.
 */
namespace WMS.Core.Request
{
    public class CheckLoginRequest : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/Account/CheckLogin";
            }
        }

        public string empCode { get; set; }
    }
}
