/*
 * Calls api/Account/EmpModifyPwd on ServerAddress with an employee Id and a newpwd string as its
 * two parameters.
 */
namespace WMS.Core.Request
{
    public class EmpModifyPwdRequest : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/Account/EmpModifyPwd";
            }
        }

        public int empId { get; set; }

        public string newpwd { get; set; }
    }
}
