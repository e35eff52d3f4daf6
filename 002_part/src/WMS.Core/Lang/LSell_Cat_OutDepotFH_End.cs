/*
 * Captions for the sales-bill check confirmation page. The constructor sets the inherited
 * PageTitle and PageTitle2 and every caption property declared below to fixed Chinese text.
 */
using WMS.Core.Entity;

namespace WMS.Core.Lang
{
    public class LSell_Cat_OutDepotFH_End : BaseLang
    {
        public LSell_Cat_OutDepotFH_End()
        {
            this.PageTitle = "复核确认";
            this.PageTitle2 = "销售单复核完成确认";
            this.KHMC = "客户名称";
            this.XSDYS = "销售单样式";
            this.YSGS = "运输公司";
            this.DJBZ = "单据备注";
            this.DBY = "打包员";
            this.TPS = "托盘数";
            this.ZXS = "装箱数";
            this.GD = "高度";
            // Unit captions: M gets the character for metres, and LFM further down gets the text
            // for cubic metres.
            this.M = "米";
            this.ZDGD = "最大高度";
            this.DJTJ = "单据体积";
            this.DJZL = "单据重量";
            // Hint text that asks the user to join several pallet heights with plus signs; its
            // example for three pallets is 1.8+1.5+2.3.
            this.DTPQY = "多托盘请用+号累加，托盘数3输入示例：1.8+1.5+2.3";
            this.TPTJ = "托盘体积";
            this.LFM = "立方米";
            this.XTYS = "系统预设托盘长宽";


        }
        public string XSDYS { get; set; }
        public string KHMC { get; set; }
        public string YSGS { get; set; }
        public string DJBZ { get; set; }
        public string DBY { get; set; }
        public string TPS { get; set; }
        public string ZXS { get; set; }
        public string GD { get; set; }
        public string M { get; set; }
        public string ZDGD { get; set; }
        public string DJTJ { get; set; }
        public string DJZL { get; set; }
        public string DTPQY { get; set; }
        public string TPTJ { get; set; }
        public string LFM { get; set; }
        public string XTYS { get; set; }


    }
}
