/*
 * Location record carrying a long Id and an int Sort value.
 */
namespace wms.sqlsugar.model.hj
{
    /// <summary>
    /// 库位
    /// </summary>
    public class hjBaseWareLocation
    {
        public long Id { get; set; }

        public int Sort { get; set; }
    }
}
