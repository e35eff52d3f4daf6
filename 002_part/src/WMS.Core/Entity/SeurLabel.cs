namespace WMS.Core.Entity
{
    /// <summary>
    /// Carrier label record for one shipment. There is no constructor, so flags start false, ids
    /// and amounts start at zero and strings start null. Srv_Id and Bill_Id key the label record
    /// itself, while Xs_Srv and Xs_Bill link it to the shipment bill the same way LabelObj does.
    /// From_* fields describe the sender and To_* fields the receiver, pairing field for field.
    /// Tps_Label, Tps_NumNo and Tps_NumNo_Seur are three separate tracking strings, of which
    /// LabelDate carries only the last two. Tps_Pre_Cost and Tps_Cost are stored side by side with
    /// no rule linking them. Bultos and Bill_Bultos are separate counts, and Pesos is a decimal
    /// weight. Delete state is held twice, as Sy_Flag (int) and Sy_Delete (bool), with nothing here
    /// keeping them in step.
    /// </summary>
    public class SeurLabel
    {
		/// <summary>
		///  pda出库保存主信息(主键) 
		/// </summary>	
		public int Srv_Id {get;set;}
		 
		/// <summary>
		///  pda出库保存主信息(主键) 
		/// </summary>	
		public int Bill_Id {get;set;}
		 
		/// <summary>
		///  pda出库保存主信息(往来单位Id) 
		/// </summary>	
		public int Comp_Id {get;set;}

        /// <summary>
        ///  pda出库保存主信息(单据类型) 
        /// </summary>	
        public string Bill_Type { get; set; }

        /// <summary>
        ///  pda出库保存主信息(单据编码) 
        /// </summary>	
        public string Bill_Code { get; set; }

        /// <summary>
        ///  pda出库保存主信息(单据日期) 
        /// </summary>	
        public string Bill_Date { get; set; }

        /// <summary>
        ///  制单人ID 
        /// </summary>	
        public int User_Id {get;set;}

        /// <summary>
        ///  大件编号 
        /// </summary>	
        public string Tps_Label {get;set;}

        /// <summary>
        ///  大件编号2 
        /// </summary>	
        public string Tps_NumNo {get;set;}
		 
		/// <summary>
		///  整箱价 
		/// </summary>	
		public decimal Tps_Pre_Cost {get;set;}
		 
		/// <summary>
		///  正确价格 
		/// </summary>	
		public decimal Tps_Cost {get;set;}
		 
		/// <summary>
		///  关联发货单源线路号 
		/// </summary>	
		public int Xs_Srv {get;set;}
		 
		/// <summary>
		///  关联发货单单据号 
		/// </summary>	
		public int Xs_Bill {get;set;}
		 
		/// <summary>
		///  发件地址 
		/// </summary>	
		public int Act_Id {get;set;}

        /// <summary>
        ///  线路Id 
        /// </summary>	
        public int Sct_Id { get; set; }

        /// <summary>
        ///  序列号 
        /// </summary>	
        public string Act_SeurNo { get; set; }
		 
		/// <summary>
		///  实际物流单号 
		/// </summary>	
		public int qhTps_Id {get;set;}

        /// <summary>
        ///  发货公司 
        /// </summary>	
        public string From_Name { get; set; }

        /// <summary>
        ///  发件地址源主键 
        /// </summary>	
        public int From_Addr_id { get; set; }

        /// <summary>
        ///  发货地址 
        /// </summary>	
        public string From_Addr {get;set;}

        /// <summary>
        ///  电话 
        /// </summary>	
        public string From_Tell {get;set;}

        /// <summary>
        ///  联系人 
        /// </summary>	
        public string From_Mov {get;set;}

        /// <summary>
        /// 二级联系人
        /// </summary>	
        public string From_Manager { get; set; }

        /// <summary>
        ///  邮箱 
        /// </summary>	
        public string From_Email {get;set;}

        /// <summary>
        ///  省份邮编 
        /// </summary>	
        public string From_Post {get;set;}

        /// <summary>
        ///  省份 
        /// </summary>	
        public string From_City {get;set;}

        /// <summary>
        ///  城市 
        /// </summary>	
        public string From_Prov {get;set;}

        /// <summary>
        ///  地区 
        /// </summary>	
        public string From_Area {get;set;}

        /// <summary>
        ///  整车/零担/装时间 
        /// </summary>	
        public string From_Flag {get;set;}

        /// <summary>
        ///  约车时间/预约时间 
        /// </summary>	
        public string From_Plat {get;set;}

        /// <summary>
        ///  外国 
        /// </summary>	
        public string From_Nation {get;set;}
		 
		/// <summary>
		///  是否源地址 
		/// </summary>	
		public bool From_PostSource {get;set;}
		 
		/// <summary>
		///  是否客户 
		/// </summary>	
		public bool IsClient {get;set;}
		 
		/// <summary>
		///  客户 
		/// </summary>	
		public int Corp_Id {get;set;}

        /// <summary>
        ///  收货公司 
        /// </summary>	
        public string To_Name { get; set; }
        /// <summary>
        ///  Gb2312 不可空 
        /// </summary>	
        public int To_Addr_Id { get; set; }
        /// <summary>
        ///  收货地址 
        /// </summary>	
        public string To_Addr {get;set;}
		 
		/// <summary>
		///  电话 
		/// </summary>	
		public string To_Tell {get;set;}
		 
		/// <summary>
		///  联系人 
		/// </summary>	
		public string To_Mov {get;set;}
		 
		/// <summary>
		/// 二级联系人
		/// </summary>	
		public string To_Manager {get;set;}

        /// <summary>
        ///  邮箱 
        /// </summary>	
        public string To_Post {get;set;}

        /// <summary>
        ///  省份 
        /// </summary>	
        public string To_City {get;set;}

        /// <summary>
        ///  城市 
        /// </summary>	
        public string To_Prov {get;set;}

        /// <summary>
        ///  地区 
        /// </summary>	
        public string To_Area {get;set;}

        /// <summary>
        ///  整车/零担/装时间 
        /// </summary>	
        public string To_Flag {get;set;}

        /// <summary>
        ///  约车时间/预约时间 
        /// </summary>	
        public string To_Plat {get;set;}

        /// <summary>
        ///  外国 
        /// </summary>	
        public string To_Nation {get;set;}

        /// <summary>
        ///  备注 
        /// </summary>	
        public string To_Memof {get;set;}

        /// <summary>
        ///  email 
        /// </summary>	
        public string To_Email {get;set;}
		 
		/// <summary>
		///  是否源地址 
		/// </summary>	
		public bool To_PostSource {get;set;}
		 
		/// <summary>
		///  是否发送短信 
		/// </summary>	
		public bool ifSMS {get;set;}

        /// <summary>
        ///  产品代码 
        /// </summary>	
        public string Pro_Code { get; set; }

        /// <summary>
        ///  产品标签 
        /// </summary>	
        public string Pro_Label { get; set; }

        /// <summary>
        ///  服务项代码1 
        /// </summary>	
        public string Srv_Code {get;set;}

        /// <summary>
        ///  代码 
        /// </summary>	
        public string Srv_Code1 {get;set;}

        /// <summary>
        ///  行编码[代码] 
        /// </summary>	
        public string Srv_Code2 {get;set;}

        /// <summary>
        ///  标签 
        /// </summary>	
        public string Srv_Label {get;set;}

        /// <summary>
        ///  付款方式代码 
        /// </summary>	
        public string Pay_Code {get;set;}

        /// <summary>
        ///  付款方式 
        /// </summary>	
        public string Pay_Label {get;set;}
		 
		/// <summary>
		///  金额 
		/// </summary>	
		public decimal Pay_Amts {get;set;}

        /// <summary>
        ///  付款方式代码 
        /// </summary>	
        public string Pay_Type { get; set; }

        /// <summary>
        /// A free string with no default; null until set.
        /// </summary>
        public string Seur_Shop { get; set; }
        /// <summary>
        ///  是否提货 
        /// </summary>	
        public bool Get_Type {get;set;}
		 
		/// <summary>
		///  是否签收单 
		/// </summary>	
		public bool Rec_Sign {get;set;}
		 
		/// <summary>
		///  获取方式 
		/// </summary>	
		public bool Goods_GetType {get;set;}
		 
		/// <summary>
		///  箱数 
		/// </summary>	
		public int Bultos {get;set;}
		 
		/// <summary>
		///  件数 
		/// </summary>	
		public int Bill_Bultos {get;set;}
		 
		/// <summary>
		///  重量 
		/// </summary>	
		public decimal Pesos {get;set;}
		 
		/// <summary>
		///  是否签收 
		/// </summary>	
		public bool IsSure {get;set;}

        /// <summary>
        ///  服务商保存运面主信息 
        /// </summary>	
        public bool IsClose { get; set; }

        /// <summary>
        ///  主键 
        /// </summary>	
        public bool IsBatch { get; set; }

        /// <summary>
        ///  主键 
        /// </summary>	
        public int Tps_LabelId { get; set; }
        /// <summary>
        /// 服务商保存运面主信息
        /// </summary>
        public string Tps_NumNo_Seur { get; set; }

        /// <summary>
        ///  超链接 
        /// </summary>	
        public string Tps_Label_LinkURL { get; set; }

        /// <summary>
        ///  送运单打印标志 
        /// </summary>	
        public int Tps_Label_Flag { get; set; }

        /// <summary>
        ///  删除标志 
        /// </summary>	
        public int Sy_Flag { get; set; }

        /// <summary>
        /// A string, so no time format is enforced; null until set.
        /// </summary>
        public string Sy_Time { get; set; }

        /// <summary>
        ///  Sy_Bool 
        /// </summary>	
        public bool Need_Receipt { get; set; }

        /// <summary>
        /// Separate from the int Sy_Flag; setting one leaves the other unchanged.
        /// </summary>
        public bool Sy_Delete { get; set; }
    }
}
