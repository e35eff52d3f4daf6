using GalaSoft.MvvmLight;

namespace WMS.Core.Entity
{
    /// <summary>
    /// This is a plain class, so setting a property raises no change notification.
    /// </summary>
    public class GoodsItem
    {
		 
		/// <summary>
		///  id 
		/// </summary>	
		public int Goods_Id {get;set;}
		 
		/// <summary>
		///  代码 
		/// </summary>	
		public string Goods_Code {get;set;}
		 
		/// <summary>
		///  名称 
		/// </summary>	
		public string Goods_Name {get;set;}
		 
		/// <summary>
		///  名称2 
		/// </summary>	
		public string Goods_Name2 {get;set;}
		 
		/// <summary>
		///  规格型号 
		/// </summary>	
		public string Model {get;set;}
		 
		/// <summary>
		///  单位 
		/// </summary>	
		public string Unit {get;set;}
		 
		/// <summary>
		///  起订量 
		/// </summary>	
		public int Df_Qty {get;set;}
		 
		/// <summary>
		///  出货量 
		/// </summary>	
		public int Df_Qty2 {get;set;}
		 
		/// <summary>
		///  条码 
		/// </summary>	
		public string BarCode {get;set;}
		 
		/// <summary>
		///  是否选择 
		/// </summary>	
		public int IsSelect {get;set;}
	}
}
