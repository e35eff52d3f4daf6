/*
 * Derives from BaseLang with a new PageTitle and ten added labels. It declares SPCX and TMSL, and
 * unlike LFhCompare it has no GJZ.
 */
namespace WMS.Core.Lang;

public class LGoodsSearch:BaseLang
{
    public LGoodsSearch()
    {
        PageTitle = "商品查询结果";
        SPCX = "商品查询";
        SPBM = "商品编码";
        SPMC = "商品名称";
        TM = "条码";
        TMSL = "条码数量";
        GGXH = "规格型号";
        DW = "单位";
        G = "共";
        T = "条";
        JL = "记录";
    }

    public string SPCX { get; set; }
    public string SPMC { get; set; }
    public string SPBM { get; set; }
    public string DW { get; set; }
    public string TMSL { get; set; }
    public string GGXH { get; set; }
    public string TM { get; set; }
    public string G { get; set; }
    public string T { get; set; }
    public string JL { get; set; }
}
