/*
 * Two standalone labels with Chinese defaults. The class does not derive from BaseLang, so none of
 * the shared labels are present.
 */
namespace WMS.Core.Lang
{
    /// <summary>
    /// 首页
    /// </summary>
    public class LHome
    {
        public LHome()
        {
            SY = "首页";
            YYLB = "语言类别";

        }
        public string SY { get; set; }
        public string YYLB { get; set; }
    }
}
