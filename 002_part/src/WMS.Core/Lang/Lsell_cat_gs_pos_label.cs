/*
 * Captions for the shipping label form. The constructor gives every property declared below fixed
 * Chinese text but does not assign PageTitle.
 */
using WMS.Core.Entity;

namespace WMS.Core.Lang
{
    public class Lsell_cat_gs_pos_label : BaseLang
    {
        public Lsell_cat_gs_pos_label()
        {
            this.DJRQ = "单据日期";
            // Sender captions: company name, city and address.
            this.JJGSM = "寄件公司名";
            this.JJCS = "寄件城市";
            this.JJDZ = "寄件地址";
            // Receiver captions: company name, recipient, phone, city and address, then the
            // customer's customer and email.
            this.SJGSM = "收件公司名";
            this.SJR = "收件人";
            this.LXDH = "联系电话";
            this.SJCS = "收件城市";
            this.SJDZ = "收件地址";
            this.JGKHD = "寄给客户的客户";
            this.YX = "邮箱";
            // Pickup and receipt options: selective pickup, command pickup and return receipt
            // required.
            this.XZXQH = "选择性取货";
            this.MLSQH = "命令式取货";
            this.XYHZ = "需要回执";
            // Shipment term captions: tracking number, settlement method, goods type, service
            // nature, payment method, cash-on-delivery type and amount, and actual quote.
            this.GZHM = "跟踪号码";
            this.JSFS = "结算方式";
            this.HWLX = "货物类型";
            this.FWXZ = "服务性质";
            this.FKFS = "付款方式";
            this.DSLX = "代收款类型";
            this.DSJE = "代收金额";
            this.SJBJ = "实际报价";
            // Count and amount captions: total pieces, box count, bill amount, self-pickup method
            // and self-pickup.
            this.ZJS = "总件数";
            this.ZXS = "装箱数";
            this.DJJE = "单据金额";
            this.ZTFS = "自提方式";
            this.ZT = "自提";            
            // Weight and file captions: weight, refund offset amount, save folder, goods weight,
            // volumetric weight and pallet volume; YSXG gets the caption for viewing transport
            // details.
            this.ZL = "重量";
            this.TDDKJE = "退单抵扣金额";
            this.BCML = "保存目录";
            this.SPZL = "商品重量";
            this.TJZL = "体积重量";
            this.TPTJ = "托盘体积";
            this.YSXG = "查看运输相关";
        }
        public string DJRQ { get; set; }
        public string JJGSM { get; set; }
        public string JJCS { get; set; }
        public string JJDZ { get; set; }
        public string SJGSM { get; set; }
        public string SJR { get; set; }
        public string LXDH { get; set; }
        public string SJCS { get; set; }
        public string SJDZ { get; set; }
        public string JGKHD { get; set; }
        public string YX { get; set; }
        public string XZXQH { get; set; }
        public string MLSQH { get; set; }
        public string XYHZ { get; set; }
        public string GZHM { get; set; }
        public string JSFS { get; set; }
        public string HWLX { get; set; }
        public string FWXZ { get; set; }
        public string FKFS { get; set; }
        public string DSLX { get; set; }
        public string SJBJ { get; set; }
        public string ZJS { get; set; }        
        public string ZXS { get; set; }
        public string DJJE { get; set; }
        public string ZTFS { get; set; }
        public string ZT { get; set; }
        public string ZL { get; set; }
        public string TDDKJE { get; set; }
        public string BCML { get; set; }
        public string SPZL { get; set; }
        public string TJZL { get; set; }
        public string TPTJ { get; set; }
        public string YSXG { get; set; }
        /// <summary>
        /// DSJE is declared last but assigned next to DSLX in the constructor.
        /// </summary>
        public string DSJE { get; set; }



    }
}
