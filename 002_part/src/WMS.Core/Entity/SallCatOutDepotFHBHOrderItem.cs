namespace WMS.Core.Entity
{
    /// <summary>
    /// One bill row keyed by Srv_Id and Bill_Id. Tps_Label holds the label text and Tps_LabelId a
    /// separate int id; each is set on its own, since nothing here ties them together.
    /// </summary>
    public class SallCatOutDepotFHBHOrderItem
    {
        /// <summary>
        ///  单据日期 
        /// </summary>	
        public string Bill_Date { get; set; }

        /// <summary>
        ///  单据编码 
        /// </summary>	
        public string Bill_Code { get; set; }

        /// <summary>
        ///  主键 
        /// </summary>	
        public int Srv_Id { get; set; }

        /// <summary>
        ///  主键 
        /// </summary>	
        public int Bill_Id { get; set; }

        /// <summary>
        ///  单据类型 
        /// </summary>	
        public string Bill_Type { get; set; }

        /// <summary>
        ///  往来单位代码 
        /// </summary>	
        public int Comp_Id { get; set; }

        /// <summary>
        ///  大件编号 
        /// </summary>	
        public string Tps_Label { get; set; }

        /// <summary>
        ///  制单人代码 
        /// </summary>	
        public string Rv_Code { get; set; }

        /// <summary>
        ///  物流id 
        /// </summary>	
        public int Tps_LabelId { get; set; }
    }
}
