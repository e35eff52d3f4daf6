using WMS.Core.Common;

namespace WMS.Common.Contract
{
    /// <summary>
    /// 缓存信息：调用方设置的服务地址和用户参数
    /// </summary>
    public static class CacheInfo
    {
        /// <summary>
        /// WMS接口地址
        /// </summary>
        public static string serverUrl { get; set; }

        /// <summary>
        /// OAS服务地址
        /// </summary>
        public static string oasAddress { get; set; }

        /// <summary>
        /// AGBS地址
        /// </summary>
        public static string agbsAddress { get; set; }

        /// <summary>
        /// AGBS接口地址
        /// </summary>
        public static string AgbsApiAddress { get; set; }

        /// <summary>
        /// 接口无返回时用于检查网络的地址
        /// </summary>
        public static string pingAddress { get; set; } = "203.0.113.10";

        /// <summary>
        /// 用户参数
        /// </summary>
        public static UserArgs args { get; set; }
    }
}
