namespace WMS.Core.Entity
{
    /// <summary>
    /// 同步日志信息
    /// </summary>
    public class App
    {
    }
}
