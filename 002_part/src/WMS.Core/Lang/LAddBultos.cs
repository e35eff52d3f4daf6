/*
 * Keeps BaseLang's defaults but replaces PageTitle, and adds three labels, ZL, TJ and X, each with
 * a Chinese default.
 */
namespace WMS.Core.Lang;

public class LAddBultos:BaseLang
{
    public LAddBultos()
    {
        PageTitle = "复核确认";
        ZL = "重量";
        TJ = "体积";
        X = "序";
    }

    public string ZL { get; set; }
    public string TJ { get; set; }
    public string X { get; set; }
}
