namespace WMS.Core.Entity
{
    /// <summary>
    /// LabelObj 的摘要说明。
    /// </summary>
    public class LabelOhter
    {
        #region Prop
        /// <summary>
        /// 是否有本地Oas处理服务
        /// </summary>
        public bool HasWebService { get; set; }
        /// <summary>
        /// 是否打开webservice打印标签
        /// </summary>
        public bool OpenWebService_PDFPrint { get; set; }
        /// <summary>
        /// 自动送运面单
        /// </summary>
        public bool OpenAutoTps { get; set; }
        /// <summary>
        /// 是否打开webservice打印TXT标签
        /// </summary>
        public bool OpenWebService_TXTPrint { get; set; }
        /// <summary>
        /// 根据邮编查找
        /// </summary
        public bool PostCode_Select { get; set; }
        #endregion
    }
}
