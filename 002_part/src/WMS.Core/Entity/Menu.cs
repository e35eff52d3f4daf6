namespace WMS.Core.Entity
{
    /// <summary>
    /// 菜单
    /// </summary>
    public class Menu
    {
    }
}
