/*
 * Captions for the online sales bill outbound check page. The constructor sets the inherited
 * PageTitle and all 27 caption properties declared below to fixed Chinese text.
 */
using WMS.Core.Entity;

namespace WMS.Core.Lang
{
    public class LSell_Cat_OutDepotFH_ebp2 : BaseLang
    {
        public LSell_Cat_OutDepotFH_ebp2()
        {
            this.PageTitle = "网销销售单出库复核";
            // Action captions: check log, list awaiting check, reprint list, reprint label, check
            // reset, save now, and hold for missing stock.
            this.FHRZ = "复核日志";
            this.DHQD = "待核清单";
            this.CDQD = "重打清单";
            this.CDBQ = "重打标签";
            this.FHCZ = "复核重置";
            this.LJBC = "立即保存";
            this.QHGD = "缺货挂单";
            this.DSPT = "电商平台";
            this.SP = "商品";
            // Order-level captions: remaining quantity, order number, item, packing number,
            // tracking number, total, checked count and packing finish time.
            this.HXSL = "还需数量";
            this.DDH = "订单号";
            this.TM = "条目";
            this.ZXH = "装箱号";
            this.WLGZH = "物流跟踪号";
            this.ZS = "总数";
            this.YFHS = "已复核数";
            this.WCDBSJ = "完成打包时间";
            // Column captions: goods barcode, code, goods name, check quantity, specification and
            // unit.
            this.SPTM = "商品条码";
            this.BM = "编码";
            this.SPMC = "商品名称";
            this.FHSL = "复核数量";
            this.GG = "规格";
            this.DW = "单位";
            // Instruction captions: operating notes, switch, add quantity and subtract quantity.
            this.CZSM = "操作说明";
            this.QH = "切换";
            this.ZJSL = "增加数量";
            this.JSSL = "减少数量";
        }
        public string   FHRZ { get; set; }
        public string   DHQD { get; set; }
        public string   CDQD { get; set; }
        public string   CDBQ { get; set; }

        public string   FHCZ { get; set; }
        public string   LJBC { get; set; }
        public string   QHGD { get; set; }
        public string   DSPT { get; set; }
        public string   SP { get; set; }
        public string   HXSL { get; set; }
        public string   DDH { get; set; }
        public string   TM { get; set; }
        public string   ZXH { get; set; }
        public string   WLGZH { get; set; }
        public string   ZS { get; set; }
        public string   YFHS { get; set; }
        public string   WCDBSJ { get; set; }
        public string   SPTM { get; set; }
        public string   BM { get; set; }
        public string   SPMC { get; set; }
        public string   FHSL { get; set; }
        public string   GG { get; set; }
        public string   DW { get; set; }
        public string   CZSM { get; set; }
        public string   QH { get; set; }
        public string   ZJSL { get; set; }
        public string   JSSL { get; set; }
    }
}
