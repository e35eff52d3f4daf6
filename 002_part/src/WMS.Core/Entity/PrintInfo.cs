namespace WMS.Core.Entity
{
    /// <summary>
    /// 打印模板数据
    /// </summary>
    public class PrintInfo
    {
        /// <summary>
        /// 模板名称
        /// </summary>
        public string PrintType { get; set; }
        /// <summary>
        /// 打印机名称
        /// </summary>
        public string PrintName { get; set; }
        /// <summary>
        /// 数据--XML
        /// </summary>
        public string Labels { get; set; }
    }
}
