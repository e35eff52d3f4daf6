using System;

namespace WMS.Core.Entity
{
    /// <summary>
    /// LabelObj 的摘要说明。
    /// </summary>
    public class LabelObj
    {
        /// <summary>
        /// Xs_Srv and Xs_Bill together identify the shipment bill, matching SeurLabel's pair of the
        /// same names. HasWebService, PostCode_Select and the three Open* flags also exist in
        /// LabelOhter as separate copies, and nothing here copies values between the two classes.
        /// </summary>
        public LabelObj()
        {
            // This is the only member given a non-default start, so printing is on until a caller
            // clears IsPrint. Every other flag starts false and every string starts null.
            IsPrint = true;
        }
        #region Prop

        /// <summary>
        /// 类型
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// 销售发货GUID
        /// </summary>
        public int Xs_Srv { get; set; }
        /// <summary>
        /// 销售发货GUID
        /// </summary>
        public int Xs_Bill { get; set; }
        /// <summary>
        ///  销售单号 
        /// </summary>	
        public string Xs_Bill_Code { get; set; }
        /// <summary>
        /// 发货单是否已发货
        /// </summary>
        public bool IsRelease { get; set; }
        /// <summary>
        /// 发货单是否已复核
        /// </summary>
        public bool IsFh { get; set; }
        /// <summary>
        /// 服务商面单号
        /// </summary>
        public string Tps_Label { get; set; }
        /// <summary>
        /// 服务商面单号是否失去焦点
        /// </summary>
        public bool IsLostFocus { get; set; }
        /// <summary>
        /// 大件编号
        /// </summary>
        public string Tps_NumNo { get; set; }
        /// <summary>
        /// 邮编
        /// </summary>
        public string To_Post { get; set; }
        /// <summary>
        /// 国家
        /// </summary>
        public string To_Nation { get; set; }
        /// <summary>
        /// 地址
        /// </summary>
        public string To_Addr { get; set; }
        /// <summary>
        /// 客户
        /// </summary>
        public int Corp_Id { get; set; }
        /// <summary>
        ///是否开启下拉方式选择客户 
        /// </summary>
        public bool OpenMultiAddr { get; set; }
        /// <summary>
        /// 根据邮编或城市搜索
        /// </summary>
        public string SearchPostTxt { get; set; }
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
        /// TXT文件生成路径
        /// </summary>
        public string TxtPath { get; set; }
        /// <summary>
        /// 根据邮编查找
        /// </summary
        public bool PostCode_Select { get; set; }
        /// <summary>
        /// 是否打印标签
        /// </summary>	
        public bool IsPrint { get; set; }
        /// <summary>
        /// 标签显示模式,Seur、Dazhong......
        /// </summary>	
        public string UiShowMode { get; set; }
        /// <summary>
        /// 条件搜索(1 To_Post,2 To_Addr,0 Oth)
        /// </summary>	
        public int SearchFromTo { get; set; }
        #endregion
    }
}
