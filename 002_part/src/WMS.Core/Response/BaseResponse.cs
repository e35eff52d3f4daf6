using Newtonsoft.Json;

namespace WMS.Core.Response
{
    /// <summary>
    /// 接口返回结果
    /// </summary>
    public class BaseResponse
    {
        /// <summary>
        /// 是否成功
        /// </summary>
        public bool success { get; set; }

        /// <summary>
        /// 返回信息
        /// </summary>
        public string message { get; set; }
    }

    /// <summary>
    /// 带数据的接口返回结果
    /// </summary>
    public class BaseResponse<T> : BaseResponse
    {
        /// <summary>
        /// 返回数据（为空时不写出，以便无数据的结果能读作任何类型的结果）
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public T data { get; set; }
    }
}
