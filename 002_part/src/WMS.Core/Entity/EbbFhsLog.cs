namespace WMS.Core.Entity
{
    /// <summary>
    /// Ebp复核日志
    /// </summary>
    public class EbbFhsLog
    {
    }
}
