/*
 * BaseLang labels with a different PageTitle plus one added label, FHRQ.
 */
namespace WMS.Core.Lang;

public class LAddDate:BaseLang
{
    public LAddDate()
    {
        PageTitle = "复核确认";
        FHRQ = "发货日期";
    }

    public string FHRQ { get; set; }
}
