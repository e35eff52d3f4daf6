/*
 * Captions for the sales outbound check overview, grouped under the list headings held in A1, A2
 * and A3. The constructor fills every property declared in this class except WP, which stays null
 * until assigned, and it does not set PageTitle.
 */
using WMS.Core.Entity;

namespace WMS.Core.Lang
{
    public class LSell_cat_outdepotfh : BaseLang
    {
        public LSell_cat_outdepotfh()
        {
            // First group: desk number, sales bill number, picking progress, F, BF and CY, task
            // id, picker, picking bill number, customer code and name, check quantity, check
            // progress and print label.
            this.TH = "台号";
            this.XSDH = "销售单号";
            this.JHJD = "拣货进度";
            this.F = "反";
            this.BF = "不发";
            this.CY = "差异";
            this.RWID = "任务ID";
            this.JHY = "拣货员";
            this.JHDH = "拣货单号";
            this.KHBM = "客户编码";
            this.KHMC = "客户名称";
            this.FHSL = "复核数量";
            this.FHJD = "复核进度";
            this.DYBQ = "打印标签";

            // A1 gets the heading text for the list of stocked bills allowed to ship; area code,
            // area name and pending-item captions follow it.
            this.A1 = "备货允许发货清单";
            this.QYBM = "区域编码";
            this.QYMC = "区域名称";
            this.DJJTM = "待检条目";

            // A2 gets the heading for the list of returned bills awaiting handling, followed by
            // invoice date, operator, transport, bill code, bill date and return reason captions.
            this.A2 = "已退回待处理销售单据列表";
            this.KPRQ = "开票日期";
            this.CZY = "操作员";
            this.YS = "运输";
            this.DJBM = "单据编码";
            this.DJRQ = "单据日期";
            this.THYY = "退回原因";

            // A3 gets the heading for the list of stocked bills not yet shipped, followed by item,
            // order time and quantity captions.
            this.A3 = "备货暂不发货清单";
            this.YS = "运输";
            this.DJTM = "单据条目";
            this.XDSJ = "下单时间";
            this.DJSL = "单据数量";
        }
        public string   TH { get; set; }
        public string   XSDH { get; set; }
        public string   JHJD { get; set; }
        public string   F { get; set; }
        public string   BF { get; set; }
        public string   CY { get; set; }
        public string   RWID { get; set; }
        public string   JHY { get; set; }
        public string   JHDH { get; set; }
        public string   KHMC { get; set; }
        public string   FHSL { get; set; }
        public string   FHJD { get; set; }
        public string   DYBQ { get; set; }
        public string   A1 { get; set; }
        public string   QYBM { get; set; }
        public string   QYMC { get; set; }
        public string   DJJTM { get; set; }
        public string   KPRQ { get; set; }
        public string   WP { get; set; }
        public string   A2 { get; set; }
        public string   THYY { get; set; }
        public string   A3 { get; set; }
        public string   DJBM { get; set; }
        public string   DJRQ { get; set; }
        public string   CZY { get; set; }
        public string   KHBM { get; set; }
        public string   YS { get; set; }
        public string   DJTM { get; set; }
        public string   XDSJ { get; set; }
        public string DJSL { get; set; }
    }
}
