namespace WMS.Core.Entity
{
    /// <summary>服务器地址
    /// 
    /// </summary>
    public class ServerItem
    {
        /// <summary>
        /// 地址
        /// </summary>
        public string ServerUrl { get; set; }
        /// <summary>
        /// Agbs地址
        /// </summary>
        public string AgbsAddress { get; set; }
        /// <summary>
        /// oas地址
        /// </summary>
        public string OasAddress { get; set; }
        /// <summary>
        /// 更新地址
        /// </summary>
        public string UpdateURL { get; set; }
        /// <summary>
        /// XML配置文件
        /// </summary>
        public string XmlFile { get; set; }
        /// <summary>
        /// zip文件
        /// </summary>
        public string ZipFile { get; set; }
        /// <summary>
        /// Api网关
        /// </summary>
        public string AgbsApiAddress { get; set; }

    }
}
