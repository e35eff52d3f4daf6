/*
 * Holds per-user session values (account code, company, language and its id, several user ids,
 * name, token, account, client) as plain settable properties, and declares two empty classes for
 * login and home-page results. None of these classes has logic, and integer members stay 0 unless
 * a caller sets them.
 */
namespace WMS.Core.Common
{
    /// <summary>
    /// 用户参数（随每个请求以Cookie发送）
    /// </summary>
    public class UserArgs
    {
        public string AccCode { get; set; }

        public int CompanyId { get; set; }

        public string Lang { get; set; }

        public int LangId { get; set; }

        public int ServerId { get; set; }

        public int SyUserEmpId { get; set; }

        public int SyUserId { get; set; }

        public string SyUserName { get; set; }

        public string Token { get; set; }

        public int UserId { get; set; }

        public string Account { get; set; }

        public string Slclient { get; set; }

        public int OaUserId { get; set; }
    }

    /// <summary>
    /// 登录返回信息
    /// </summary>
    public class LoginResp
    {
    }

    /// <summary>
    /// 首页信息
    /// </summary>
    public class HomeItem
    {
    }
}
