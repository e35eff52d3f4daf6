namespace WMS.Core.Entity
{
    /// <summary>
    /// 待复核明细
    /// </summary>
    public class SallCatOutDepotFhDetailItem
    {
    }
}
