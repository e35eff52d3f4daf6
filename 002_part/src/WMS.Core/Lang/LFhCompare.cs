/*
 * Derives from BaseLang, replaces PageTitle and adds twelve labels, all given Chinese defaults in
 * the constructor.
 */
namespace WMS.Core.Lang;

public class LFhCompare : BaseLang
{
    public LFhCompare()
    {
        PageTitle = "拣货复核比对结果";
        GJZ = "关键字";
        SPMC = "商品名称";
        SPBM = "商品编码";
        DW = "单位";
        JHSL = "拣货数量";
        FHSL = "复核数量";
        FHQS = "复核缺数";
        GGXH = "规格型号";
        TM = "条码";
        G = "共";
        T = "条";
        JL = "记录";
    }

    public string GJZ { get; set; }
    public string SPMC { get; set; }
    public string SPBM { get; set; }
    public string DW { get; set; }
    public string JHSL { get; set; }
    public string FHSL { get; set; }
    public string FHQS { get; set; }
    public string GGXH { get; set; }
    /// <summary>
    /// TM, SPBM, SPMC, GGXH and DW use the same names and default texts as in LGoodsSearch.
    /// </summary>
    public string TM { get; set; }
    public string G { get; set; }
    public string T { get; set; }
    public string JL { get; set; }
}
