/*
 * BaseLang labels with a new PageTitle and three added labels, XYZM, ZYXM and CXYZM, each with a
 * Chinese default.
 */
namespace WMS.Core.Lang;

public class LEmpModifyPwd:BaseLang
{
    public LEmpModifyPwd()
    {
        PageTitle = "更改职员身份验证码";
        XYZM = "输入新验证码";
        ZYXM = "职员姓名";
        CXYZM = "重复新验证码";
    }

    public string XYZM { get; set; }
    public string CXYZM { get; set; }
    public string ZYXM { get; set; }
}
