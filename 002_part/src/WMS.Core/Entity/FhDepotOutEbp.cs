namespace WMS.Core.Entity
{
    /// <summary>
    /// Carries the same extra fields as FhDepotOut, plus Sub_Bulto and Xs_Sy_Flag, but is built on
    /// OutDepotEbp. Edits to FhDepotOut's field list do not carry over here. Palet_L and Palet_W
    /// are strings, unlike the decimal nMaxHeight.
    /// </summary>
    public class FhDepotOutEbp : OutDepotEbp
    {
        /// <summary>
        ///  单据类型 
        /// </summary>	
        public string Bill_Type { get; set; }

        /// <summary>
        ///  公司代码 
        /// </summary>	
        public string Corp_Code { get; set; }

        /// <summary>
        ///  公司名称 
        /// </summary>	
        public string Corp_Name { get; set; }

        /// <summary>
        ///  物流代码 
        /// </summary>	
        public string Tps_Code { get; set; }

        /// <summary>
        ///  服务商名称 
        /// </summary>	
        public string Tps_Name { get; set; }

        /// <summary>
        ///  发件员 
        /// </summary>	
        public string Emp_Code2 { get; set; }

        /// <summary>
        ///  简称 
        /// </summary>	
        public string Emp_Name2 { get; set; }
        /// <summary>
        /// 长
        /// </summary>
        public string Palet_L { get; set; }
        /// <summary>
        /// 宽
        /// </summary>
        public string Palet_W { get; set; }
        /// <summary>
        /// 高
        /// </summary>
        public decimal nMaxHeight { get; set; }
        /// <summary>
        /// 托盘数
        /// </summary>
        public int Sub_Bulto { get; set; }
        /// <summary>
        /// 打印状态
        /// </summary>
        public int Xs_Sy_Flag { get; set; }
        /// <summary>
        /// 打印状态
        /// </summary>
        public string Tps_Label { get; set; }
    }
}
