namespace WMS.Core.Entity
{
    /// <summary>
    /// Search result row keyed by Srv_Id and Bill_Id. Bill_Qtys is an int, so a fractional total
    /// such as 2.5 from a decimal quantity elsewhere loses its fraction when converted to fit here.
    /// </summary>
    public class SallCatOutDepotYKSearchItem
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
		///  主键 
		/// </summary>	
		public int User_Id {get;set;}
		 
		/// <summary>
		///  主键 
		/// </summary>	
		public int Emp_Id {get;set;}
		 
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
		///  简称 
		/// </summary>	
		public string Emp_Name {get;set;}


	}
}
