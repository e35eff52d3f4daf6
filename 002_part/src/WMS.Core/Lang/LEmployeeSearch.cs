/*
 * Derives from BaseLang and sets PageTitle to the same text that LAddBultos and LAddDate use. It
 * adds eight labels for a search list.
 */
namespace WMS.Core.Lang;

public class LEmployeeSearch:BaseLang
{
    public LEmployeeSearch()
    {
        PageTitle = "复核确认";
        GJZ = "关键字";
        ZYBM = "职员编码";
        ZYMC = "职员名称";
        LXDH = "联系电话";
        BM = "部门";
        G = "共";
        T = "条";
        JL = "记录";
    }

    public string GJZ { get; set; }
    public string ZYBM { get; set; }
    public string ZYMC { get; set; }
    public string LXDH { get; set; }
    public string BM { get; set; }
    public string G { get; set; }
    public string T { get; set; }
    public string JL { get; set; }
}
