/*
 * Captions for the goods outbound check page. The constructor sets the inherited PageTitle and
 * every caption property declared below to fixed Chinese text.
 */
using WMS.Core.Entity;

namespace WMS.Core.Lang
{
    public class LSell_Cat_OutDepotFH_edt2 : BaseLang
    {
        public LSell_Cat_OutDepotFH_edt2()
        {
            this.PageTitle = "商品出库复核";
            // Action captions: lost-goods return and no-difference confirmation.
            this.SHTH = "失货退回";
            this.WZYQR = "无差异确认";
            this.SP = "商品";
            this.ZXH = "装箱号";
            this.DHSL = "待核数量";
            this.KHXX = "客户信息";
            this.YHSL = "已核数量";
            // Column captions for barcode, code, goods name, specification, WPBM, unit, check
            // quantity, pallet number and transport company.
            this.SPTM = "商品条码";
            this.BM = "编码";
            this.SPMC = "商品名称";
            this.GGXH = "规格型号";
            this.WPBM = "网片编码";
            this.DW = "单位";
            this.FHSL = "复核数量";
            this.TPH = "托盘号";
            this.YSGS = "运输公司";
            // Customer day totals: JRDJZS holds today's bill count, and KHJRZX below holds today's
            // packing.
            this.JRDJZS = "客户今日单据总数";
            // Instruction captions: operating notes, switch, add quantity and subtract quantity.
            this.CZSM = "操作说明";
            this.QH = "切换";
            this.ZJSL = "增加数量";
            this.JSSL = "减少数量";
            this.KHJRZX = "客户今日装箱";
            this.TP = "托盘";
            // ZXH2 receives the same packing-number text as ZXH.
            this.ZXH2 = "装箱号";
        }
        public string ZXH2 { get; set; }
        public string SHTH { get; set; }
        public string WZYQR { get; set; }
        public string SP { get; set; }
        public string ZXH { get; set; }
        public string DHSL { get; set; }
        public string KHXX { get; set; }
        public string YHSL { get; set; }
        public string SPTM { get; set; }
        public string BM { get; set; }
        public string SPMC { get; set; }
        public string GGXH { get; set; }
        public string WPBM { get; set; }
        public string DW { get; set; }
        public string FHSL { get; set; }
        public string TPH { get; set; }
        public string YSGS { get; set; }
        public string JRDJZS { get; set; }
        public string CZSM { get; set; }
        public string QH { get; set; }
        public string ZJSL { get; set; }
        public string JSSL { get; set; }
        public string KHJRZX { get; set; }
        public string TP { get; set; }



    }
}
