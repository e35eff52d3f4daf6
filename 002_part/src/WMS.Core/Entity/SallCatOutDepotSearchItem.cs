namespace WMS.Core.Entity
{
    /// <summary>
    /// FSallOutDepotSearchItem 的摘要说明
    /// </summary>
    public class SallCatOutDepotSearchItem
    {
		/// <summary>
		///  主键 
		/// </summary>	
		public int Srv_Id {get;set;}
		 
		/// <summary>
		///  主键 
		/// </summary>	
		public int Bill_Id {get;set;}
		 
		/// <summary>
		///  往来单位Id
		/// </summary>	
		public int Comp_Id {get;set;}
		 
		/// <summary>
		///  往来单位代码 
		/// </summary>	
		public string Comp_Code {get;set;}
		 
		/// <summary>
		///  往来单位名称 
		/// </summary>	
		public string Comp_Name {get;set;}
		 
		/// <summary>
		///  往来单位简称 
		/// </summary>	
		public string Su_Name {get;set;}
		 
		/// <summary>
		///  单据编码 
		/// </summary>	
		public string Bill_Code {get;set;}
		 
		/// <summary>
		///  单据日期 
		/// </summary>	
		public string Bill_Date {get;set;}
		 
		/// <summary>
		///  记录数 
		/// </summary>	
		public int Bill_Rows {get;set;}
		 
		/// <summary>
		///  数量 
		/// </summary>	
		public int Bill_Qtys {get;set;}

        /// <summary>
        /// 审核标志 
        /// </summary>	
        public string Sy_Time { get; set; }

        /// <summary>
        ///  制单人 
        /// </summary>	
        public string Emp_Name {get;set;}

        /// <summary>
        ///  主键 
        /// </summary>	
        public string Rv_Code { get; set; }

        /// <summary>
        ///  公司代码 
        /// </summary>	
        public string Corp_Code { get; set; }

        /// <summary>
        ///  公司名称 
        /// </summary>	
        public string Corp_Name { get; set; }

        /// <summary>
        ///  销售单号 
        /// </summary>	
        public string Xs_Bill_Code { get; set; }

        /// <summary>
        ///  销售日期 
        /// </summary>	
        public int Xs_Time { get; set; }

        /// <summary>
        ///  是否能盘点 
        /// </summary>	
        public  string Isebp { get; set; }
    }
}
