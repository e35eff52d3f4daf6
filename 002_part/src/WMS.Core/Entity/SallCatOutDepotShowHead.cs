 namespace WMS.Core.Entity
{
	/// <summary>
	/// Rv_Code is an int here, while SallCatOutDepotSearchItem and the order item classes hold it
	/// as a string, so mapping between them needs a conversion.
	/// </summary>
	public class SallCatOutDepotShowHead
	{
		public SallCatOutDepotShowHead()
		{  
			// Only Bill_Code starts as an empty string, so it can be compared or measured without
			// a null check; the other strings start null.
			Bill_Code = string.Empty;
        }

		/// <summary>
		///  主键 
		/// </summary>	
		public int Srv_Id {get;set;}
		 
		/// <summary>
		///  主键 
		/// </summary>	
		public int Bill_Id {get;set;}
		 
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
		///  制单人 
		/// </summary>	
		public string Bill_User {get;set;}
		 
		/// <summary>
		///  主键 
		/// </summary>	
		public int Rv_Code {get;set;}
		 
		/// <summary>
		///  简称 
		/// </summary>	
		public string Emp_Name {get;set;}
		 
		/// <summary>
		///  公司代码 
		/// </summary>	
		public string Corp_Code {get;set;}
		 
		/// <summary>
		///  公司名称 
		/// </summary>	
		public string Corp_Name {get;set;}
		 
		/// <summary>
		///  销售单号 
		/// </summary>	
		public string Xs_Bill_Code {get;set;}
		 
		/// <summary>
		///  销售日期 
		/// </summary>	
		public int Xs_Time {get;set;}
		 
		/// <summary>
		///  是否能盘点 
		/// </summary>	
		public string Isebp {get;set;}

	}
}
