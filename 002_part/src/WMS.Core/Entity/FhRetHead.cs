namespace WMS.Core.Entity
{
    /// <summary>
    /// 代发货订单表头
    /// </summary>
    public class FhRetHead
    {
    }
}
