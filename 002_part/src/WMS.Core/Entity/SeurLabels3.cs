namespace WMS.Core.Entity
{
    /// <summary>
    /// One package line of a bill, ordered by Sub_Order. Cbms and Pesos are decimals with text
    /// copies in Cbms_Str and Pesos_Str. Nothing ties the two forms together, so a weight of 2.5
    /// may read "2.5" or "2,5" depending on the culture that formatted it.
    /// </summary>
    public class SeurLabels3
    {
		/// <summary>
		///  客户端打印发货单(子项ID) 
		/// </summary>	
		public int Sub_Id {get;set;}
		 
		/// <summary>
		///  客户端打印发货单(线路Id) 
		/// </summary>	
		public int Srv_Id {get;set;}
		 
		/// <summary>
		///  客户端打印发货单(单据Id) 
		/// </summary>	
		public int Bill_Id {get;set;}

        /// <summary>
        ///  客户端打印发货单 
        /// </summary>	
        public string Bill_Code { get; set; }

        /// <summary>
        ///  序号 
        /// </summary>	
        public int Sub_Order {get;set;}
		 
		/// <summary>
		///  体积 
		/// </summary>	
		public decimal Cbms {get;set;}
		 
		/// <summary>
		///  重量 
		/// </summary>	
		public decimal Pesos {get;set;}

        /// <summary>
        ///  体积 
        /// </summary>	
        public string Cbms_Str { get; set; }

        /// <summary>
        ///  重量 
        /// </summary>	
        public string Pesos_Str { get; set; }
        /// <summary>
        ///  是否件数 
        /// </summary>	
        public bool IsBultos { get; set; }
		 
		/// <summary>
		///  删除标志 
		/// </summary>	
		public bool Sy_Delete {get;set;}
		 
		/// <summary>
		///  件数 
		/// </summary>	
		public int Bultos {get;set;}


    }
}
