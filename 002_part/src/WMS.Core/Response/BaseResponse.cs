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
        /// 返回数据
        /// </summary>
        public T data { get; set; }
    }
}
