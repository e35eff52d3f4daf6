namespace WMS.Core.Entity
{
    /// <summary>
    /// Ebp复核明细
    /// </summary>
    public class SaleCatEbpFhs
    {
    }
}
