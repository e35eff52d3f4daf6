/*
 * Captions for the sales outbound picking page. The constructor assigns the inherited PageTitle
 * and every property declared below, all with fixed Chinese text.
 */
using WMS.Core.Entity;

namespace WMS.Core.Lang
{
    public class LSell_cat_outdepotjh : BaseLang
    {
        public LSell_cat_outdepotjh()
        {
            // A1 is the heading of the warehouse's pending outbound task table; code, warehouse
            // name, task, online task count and check desk captions follow it.
            this.A1 = "仓库待出库任务一览表";
            this.BM = "编码";
            this.CKMC = "仓库名称";
            this.RW = "任务";
            this.WXRWS = "网销任务数";
            this.FHT = "复核台";
            this.KHMC = "客户名称";
            // Picking line captions: area, shelf code, goods code and name, specification, unit,
            // batch number, expiry date, quantity, barcode, remark and extra remark.
            this.CKQY = "仓库区域";
            this.HJBM = "货架编码";
            this.SPBM = "商品编码";
            this.SPMC = "商品名称";
            this.GGXH = "规格型号";
            this.DW = "单位";
            this.SCPH = "生产批号";
            this.YXQZ = "有效期至";
            this.SL = "数量";
            this.TM = "条码";
            this.BZ = "备注";
            this.FJBZ = "附加备注";
            this.WP = "网片";
            // A2 gets the responsible-person list heading, and MC gets its name caption.
            this.A2 = "负责人列表";
            this.MC = "名称";
            // A3 gets the heading for bills awaiting finance approval, followed by bill code,
            // date, operator, customer, transport, item, order time and quantity captions.
            this.A3 = "等待财务审批的单据列表";
            this.DJBM = "单据编码";
            this.DJRQ = "单据日期";
            this.CZY = "操作员";
            this.KHBM = "客户编码";
            this.YS = "运输";
            this.DJTM = "单据条目";
            this.XDSJ = "下单时间";
            this.DJSL = "单据数量";
            this.PageTitle = "销售出库拣货";
        }
        public string A1 { get; set; }
        public string BM { get; set; }
        public string CKMC { get; set; }
        public string RW { get; set; }
        public string WXRWS { get; set; }
        public string FHT { get; set; }        
        public string KHMC { get; set; }
        public string CKQY { get; set; }
        public string HJBM { get; set; }
        public string SPBM { get; set; }
        public string SPMC { get; set; }
        public string GGXH { get; set; }
        public string DW { get; set; }
        public string SCPH { get; set; }
        public string YXQZ { get; set; }
        public string SL { get; set; }
        public string TM { get; set; }
        public string BZ { get; set; }
        public string FJBZ { get; set; }
        public string WP { get; set; }
        public string A2 { get; set; }
        public string MC { get; set; }
        public string A3 { get; set; }
        public string DJBM { get; set; }
        public string DJRQ { get; set; }
        public string CZY { get; set; }
        public string KHBM { get; set; }
        public string YS { get; set; }
        public string DJTM { get; set; }
        public string XDSJ { get; set; }
        public string DJSL { get; set; }
    }
}
