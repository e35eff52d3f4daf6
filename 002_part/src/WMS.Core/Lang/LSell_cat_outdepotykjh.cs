/*
 * Captions for the goods transfer picking page; the constructor assigns PageTitle and every
 * property declared below with fixed Chinese text.
 */
using WMS.Core.Entity;

namespace WMS.Core.Lang
{
    public class LSell_cat_outdepotykjh : BaseLang
    {
        public LSell_cat_outdepotykjh()
        {
            this.PageTitle = "商品移库拣货";
            // A1 reuses the pending outbound task table heading from the sales picking page.
            this.A1 = "仓库待出库任务一览表";
            this.BM = "编码";
            this.QYMC = "区域名称";
            this.RW = "任务";
            // Transfer captions: move-out area, move-out shelf and move-in shelf.
            this.YCQY = "移出区域";
            this.YCHJ = "移出货架";
            this.YRHJ = "移入货架";
            // Picking line captions: shelf code, goods code and name, specification, unit, batch,
            // expiry, quantity, barcode, default shelf, sales bill number and invoicer.
            this.HJBM = "货架编码";
            this.SPBM = "商品编码";
            this.SPMC = "商品名称";
            this.GGXH = "规格型号";
            this.DW = "单位";
            this.SCPH = "生产批号";
            this.YXQZ = "有效期至";
            this.SL = "数量";
            this.TM = "条码";
            this.MRHJ = "默认货架";
            this.XSDH = "销售单号";
            this.KPY = "开票员";
            // A2 gets the responsible-person list heading, and MC gets its name caption.
            this.A2 = "负责人列表";
            this.MC = "名称";
            // A3 gets the picking detail table heading; here KPSJ gives invoice time where the
            // sales picking page gives bill date.
            this.A3 = "拣货明细一览表";
            this.DJBM = "单据编码";
            this.KPSJ = "开票时间";
            this.CZY = "操作员";
            this.KHBM = "客户编码";
            this.YS = "运输";
            this.DJTM = "单据条目";
            this.XDSJ = "下单时间";
            this.DJSL = "单据数量";
        }
        public string A1 { get; set; }
        public string BM { get; set; }
        public string QYMC { get; set; }
        public string RW { get; set; }
        public string YCQY { get; set; }
        public string YCHJ { get; set; }
        public string YRHJ { get; set; }
        public string HJBM { get; set; }
        public string SPBM { get; set; }
        public string SPMC { get; set; }
        public string GGXH { get; set; }
        public string DW { get; set; }
        public string SCPH { get; set; }
        public string YXQZ { get; set; }
        public string SL { get; set; }
        public string TM { get; set; }
        public string MRHJ { get; set; }
        public string XSDH { get; set; }
        public string KPY { get; set; }
        public string A2 { get; set; }
        public string MC { get; set; }
        public string A3 { get; set; }
        public string DJBM { get; set; }
        public string KPSJ { get; set; }
        public string CZY { get; set; }
        public string KHBM { get; set; }
        public string YS { get; set; }
        public string DJTM { get; set; }
        public string XDSJ { get; set; }
        public string DJSL { get; set; }
    }
}
