namespace WMS.Core.Entity
{
    /// <summary>
    /// Adds company, carrier, sender and pallet fields to OutDepot. Bill_Type redeclares the
    /// inherited property and hides it, so a value set through an OutDepot reference is separate
    /// from this one. Palet_L and Palet_W are strings while nMaxHeight is decimal, so any size
    /// arithmetic must parse the first two.
    /// </summary>
    public class FhDepotOut : OutDepot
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
        ///  长
        /// </summary>
        public string Palet_L { get; set; }
        /// <summary>
        ///  宽
        /// </summary>
        public string Palet_W { get; set; }
        /// <summary>
        /// 高
        /// </summary>
        public decimal nMaxHeight { get; set; }
        /// <summary>
        /// 处理后的物流单号
        /// </summary>
        public string Tps_Label { get; set; }
        /// <summary>
        /// ssccject面单号
        /// </summary>
        public string SsccNo { get; set; }
    }
}
