 

 namespace WMS.Core.Entity
{
	/// <summary>
	/// One line moving stock from the Out* stock, location and shelf ids to the In* ones; nothing
	/// here stops the two sides being equal. The ids and their text counterparts (OutDepot_Name,
	/// OutShelf_Code, InShelf_Code) are separate values. Df_Shelf_Code is a further shelf code,
	/// kept apart from InShelf_Code. Xs_Time is a string here but an int on
	/// SallCatOutDepotShowHead.
	/// </summary>
	public class SallCatOutDepotYKShowBody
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
		public int Sub_Id {get;set;}
		 
		/// <summary>
		///  主键 
		/// </summary>	
		public int OutSk_Id {get;set;}
		 
		/// <summary>
		///  出库仓位 
		/// </summary>	
		public int OutDepot_Id {get;set;}
		 
		/// <summary>
		///  出库库位 
		/// </summary>	
		public int OutShelf_Id {get;set;}
		 
		/// <summary>
		///  主键 
		/// </summary>	
		public int InSk_Id {get;set;}
		 
		/// <summary>
		///  入库仓位 
		/// </summary>	
		public int InDepot_Id {get;set;}
		 
		/// <summary>
		///  入库库位 
		/// </summary>	
		public int InShelf_Id {get;set;}
		 
		/// <summary>
		///  数量 
		/// </summary>	
		public int Sub_Qty {get;set;}
		 
		/// <summary>
		///  批号 
		/// </summary>	
		public string Goods_Batch {get;set;}
		 
		/// <summary>
		///  失效日期 
		/// </summary>	
		public string Goods_Endate {get;set;}
		 
		/// <summary>
		///  每托天数 
		/// </summary>	
		public int Sub_Package {get;set;}
		 
		/// <summary>
		///  商品代码 
		/// </summary>	
		public string Goods_Code {get;set;}
		 
		/// <summary>
		///  商品名称 
		/// </summary>	
		public string Goods_Name {get;set;}
		 
		/// <summary>
		///  单位 
		/// </summary>	
		public string Unit {get;set;}
		 
		/// <summary>
		///  数量 
		/// </summary>	
		public decimal cntNum {get;set;}
		 
		/// <summary>
		///  规格型号 
		/// </summary>	
		public string Model {get;set;}
		 
		/// <summary>
		///  出库仓位 
		/// </summary>	
		public string OutDepot_Name {get;set;}
		 
		/// <summary>
		///  出库库位 
		/// </summary>	
		public string OutShelf_Code {get;set;}
		 
		/// <summary>
		///  入库库位 
		/// </summary>	
		public string InShelf_Code {get;set;}
		 
		/// <summary>
		///  产品条码 
		/// </summary>	
		public string BarCode {get;set;}
		 
		/// <summary>
		///  销售单号 
		/// </summary>	
		public string Xs_Code {get;set;}
		 
		/// <summary>
		///  销售日期 
		/// </summary>	
		public string Xs_Time {get;set;}
		 
		/// <summary>
		///  供应商编码 
		/// </summary>	
		public string Su_Code {get;set;}
		 
		/// <summary>
		///  供应商名称 
		/// </summary>	
		public string Su_Name {get;set;}
		 
		/// <summary>
		///  转储入库库位 
		/// </summary>	
		public string Df_Shelf_Code {get;set;}
		
	}
}
