/*
 * Captions for the goods transfer picking bill search page. It repeats the sales picking search
 * captions but drops check desk, customer code and name, print time and sales bill number.
 */
using WMS.Core.Entity;

namespace WMS.Core.Lang
{
    public class LSell_cat_outdepotykjhSearch : BaseLang
    {
        public LSell_cat_outdepotykjhSearch()
        {
            this.PageTitle = "商品移库拣货单查询";
            // Filter captions: date, start and end date, keyword and company.
            this.RQ = "日期";
            this.KSRQ = "开始日期";
            this.JSRQ = "结束日期";
            this.GJZ = "关键字";
            this.GS = "公司";
            this.DKNM = "单据编码";
            this.DJRQ = "单据日期";
            this.CZY = "操作员";
            this.JHY = "拣货员";           
            this.DJTM = "单据条目";
            this.DJSL = "单据数量";
            // G, T and JL are kept as separate text fragments, as on the sales search page.
            this.G = "共";
            this.T = "条";
            this.JL = "记录";
        }
        public string RQ { get; set; }
        public string KSRQ { get; set; }
        public string JSRQ { get; set; }
        public string GJZ { get; set; }
        public string GS { get; set; }
        public string DKNM { get; set; }
        public string DJRQ { get; set; }
        public string CZY { get; set; }
        public string JHY { get; set; }        
        public string DJTM { get; set; }
        public string DJSL { get; set; }
        public string G { get; set; }
        public string T { get; set; }
        public string JL { get; set; }
    }
}
