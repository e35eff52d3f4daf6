/*
 * Holds the captions for the employee verification page; the constructor fills the inherited
 * PageTitle and all six caption properties with fixed Chinese text.
 */
using WMS.Core.Entity;

namespace WMS.Core.Lang
{
    public class LLoginEmp : BaseLang
    {
        public LLoginEmp()
        {
            this.PageTitle = "职员身份验证";
            this.ZYBM = "职员编码";
            this.ZYXM = "职员姓名";
            this.SFYZM = "身份验证码";
            this.GGSF = "更改身份验证码";
            this.YZGW = "验证岗位";
            // XTZD is given text meaning "obtained automatically by the system".
            this.XTZD = "系统自动获取";
        }
        public string XTZD { get; set; }
        public string ZYBM { get; set; }
        public string ZYXM { get; set; }
        public string SFYZM { get; set; }
        public string GGSF { get; set; }
        public string YZGW { get; set; }



    }
}
