/*
 * Builds on BaseLang, swaps both page titles and adds fifteen labels. GJZ, SPTM, SPMC, KHMC, ZXH,
 * G, T and JL repeat the names and defaults used in LEbpFhCompare.
 */
namespace WMS.Core.Lang;

public class LEbpFhLog : BaseLang
{
    public LEbpFhLog()
    {
        PageTitle = "销售出库复核";
        PageTitle2 = "复核日志";
        GJZ = "关键字";
        FHY = "复核员";
        SPTM = "商品条码";
        SPMC = "商品名称";
        GGXH = "规格型号";
        DW = "单位";
        KHMC = "客户名称";
        SL = "数量";
        ZXH = "装箱号";
        DBD = "打包点";
        DDH = "订单号码";
        SJ = "时间";
        G = "共";
        T = "条";
        JL = "记录";

    }
    public string GJZ { get; set; }
    public string FHY { get; set; }
    public string SPTM { get; set; }
    public string SPMC { get; set; }
    public string GGXH { get; set; }
    public string DW { get; set; }
    public string KHMC { get; set; }
    public string SL { get; set; }
    public string ZXH { get; set; }
    public string DBD { get; set; }
    /// <summary>
    /// DDH holds the same default text that LEbpFhCompare stores under DDHM.
    /// </summary>
    public string DDH { get; set; }
    public string SJ { get; set; }
    public string G { get; set; }
    public string T { get; set; }
    public string JL { get; set; }
}
