namespace WMS.Core.Entity
{
    /// <summary>
    /// 国际物流上架信息
    /// </summary>
    public class EbbCountryInfo
    {
    }
}
