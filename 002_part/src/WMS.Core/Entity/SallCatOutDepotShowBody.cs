 namespace WMS.Core.Entity
{
	/// <summary>
	/// One line of a bill, tied to its header by Srv_Id and Bill_Id and told apart by Sub_Id.
	/// Sub_Qty (int) and cntNum (decimal) are both quantities and are set independently; cntNum can
	/// hold 2.5 where Sub_Qty cannot. Depot_Id and Shelf_Id sit beside their display text in
	/// Depot_Code, Depot_Name and Shelf_Code, and nothing here keeps the text in step with the ids.
	/// </summary>
	public class SallCatOutDepotShowBody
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
        public int Sub_Order { get; set; }

        /// <summary>
        ///  主键 
        /// </summary>	
        public int Depot_Id { get; set; }

        /// <summary>
        ///  分仓 
        /// </summary>	
        public int Shelf_Id { get; set; }

		/// <summary>
		///  主键 
		/// </summary>	
		public int Goods_Id {get;set;}
		 
		/// <summary>
		///  主键 
		/// </summary>	
		public int Sk_Id {get;set;}
		 
		/// <summary>
		///  数量 
		/// </summary>	
		public int Sub_Qty {get;set;}
		 
		/// <summary>
		///  商品代码 
		/// </summary>	
		public string Goods_Code {get;set;}
		 
		/// <summary>
		///  商品名称 
		/// </summary>	
		public string Goods_Name {get;set;}

        /// <summary>
        ///  商品名称2 
        /// </summary>	
        public string Goods_Name2 { get; set; }

        /// <summary>
        ///  单位 
        /// </summary>	
        public string Unit {get;set;}
		 
		/// <summary>
		///  数量 
		/// </summary>	
		public decimal cntNum {get;set;}

        /// <summary>
        /// 产品条码
        /// </summary>	
        public string BarCode { get; set; }

        /// <summary>
        ///  仓位代码 
        /// </summary>	
        public string Depot_Code { get; set; }

        /// <summary>
        ///  仓位名称 
        /// </summary>	
        public string Depot_Name { get; set; }

        /// <summary>
        ///  库位代码 
        /// </summary>	
        public string Shelf_Code { get; set; }

		/// <summary>
		///  执行价 
		/// </summary>	
		public decimal Goods_Price {get;set;}
		 
		/// <summary>
		///  规格型号 
		/// </summary>	
		public string Model {get;set;}
		 
		/// <summary>
		///  批号 
		/// </summary>	
		public string Goods_Batch {get;set;}
		 
		/// <summary>
		///  失效日期 
		/// </summary>	
		public string Goods_Endate {get;set;}
		 
		/// <summary>
		///  备注 
		/// </summary>	
		public string Sub_Memof {get;set;}
		 
		/// <summary>
		///  备注 
		/// </summary>	
		public string Memof { get; set; }

        /// <summary>
        /// 摄像头识别码
        /// </summary>	
        public string MeshCode { get; set; }


    }
}
