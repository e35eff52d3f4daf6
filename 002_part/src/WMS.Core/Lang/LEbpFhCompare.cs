/*
 * Builds on BaseLang, replaces both page titles and adds fourteen labels, all given default
 * Chinese texts in the constructor.
 */
namespace WMS.Core.Lang;

public class LEbpFhCompare : BaseLang
{
    public LEbpFhCompare()
    {
        PageTitle = "销售出库复核";
        PageTitle2 = "待核清单";
        GJZ = "关键字";
        ZXH = "装箱号";
        DDHM = "订单号码";
        KHMC = "客户名称";
        SPTM = "商品条码";
        SPMC = "商品名称";
        YHSL = "应核数量";
        YHSLS = "己核数量";
        DHSL = "待核数量";
        WLGZ = "物流跟踪号";
        FHWC = "复核完成时间";
        G = "共";
        T = "条";
        JL = "记录";
    }

    public string GJZ { get; set; }
    public string ZXH { get; set; }
    public string DDHM { get; set; }
    public string KHMC { get; set; }
    public string SPTM { get; set; }
    public string SPMC { get; set; }
    public string YHSL { get; set; }
    public string YHSLS { get; set; }
    public string DHSL { get; set; }
    public string WLGZ { get; set; }
    public string FHWC { get; set; }
    /// <summary>
    /// G, T and JL hold three separate short texts. LEbpFhLog, LEmployeeSearch, LFhCompare and
    /// LGoodsSearch declare the same three with the same defaults.
    /// </summary>
    public string G { get; set; }
    public string T { get; set; }
    public string JL { get; set; }
}
