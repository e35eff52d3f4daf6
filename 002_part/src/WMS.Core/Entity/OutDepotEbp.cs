namespace WMS.Core.Entity
{
    /// <summary>
    /// 商城销售发货主表
    /// </summary>
    public class OutDepotEbp
    {
        /// <summary>
        ///  主键 
        /// </summary>	
        public int Srv_Id { get; set; }

        /// <summary>
        ///  主键 
        /// </summary>	
        public int Bill_Id { get; set; }

        /// <summary>
        ///  往来单位Id 
        /// </summary>	
        public int Comp_Id { get; set; }

        /// <summary>
        ///  订单编码 
        /// </summary>	
        public string Ebp_Bill_Code { get; set; }

        /// <summary>
        ///  单据日期 
        /// </summary>	
        public string Bill_Date { get; set; }

        /// <summary>
        ///  客户 
        /// </summary>	
        public int Corp_Id { get; set; }

        /// <summary>
        ///  制单人Id 
        /// </summary>	
        public int Emp_Id2 { get; set; }

        /// <summary>
        ///  物流ID 
        /// </summary>	
        public int Tps_Id { get; set; }

        /// <summary>
        ///  大件编号 
        /// </summary>	
        public string Tps_NumNo { get; set; }

        /// <summary>
        ///  账龄科目Id 
        /// </summary>	
        public int Facc_Id { get; set; }

        /// <summary>
        ///  账龄科目 
        /// </summary>	
        public int Facc_Max { get; set; }

        /// <summary>
        ///  记录数 
        /// </summary>	
        public int Bill_Rows { get; set; }

        /// <summary>
        ///  数量 
        /// </summary>	
        public decimal Bill_Qtys { get; set; }

        /// <summary>
        ///  金额 
        /// </summary>	
        public decimal Bill_Amts { get; set; }

        /// <summary>
        ///  金额 
        /// </summary>	
        public decimal Bill_bAmts { get; set; }

        /// <summary>
        ///  金额 
        /// </summary>	
        public decimal Bill_seAmts { get; set; }

        /// <summary>
        ///  金额 
        /// </summary>	
        public decimal Bill_se2Amts { get; set; }

        /// <summary>
        ///  金额 
        /// </summary>	
        public decimal Bill_XsAmts { get; set; }

        /// <summary>
        ///  金额 
        /// </summary>	
        public decimal Bill_bXsAmts { get; set; }

        /// <summary>
        ///  金额 
        /// </summary>	
        public decimal Bill_bSeAmts { get; set; }

        /// <summary>
        ///  金额 
        /// </summary>	
        public decimal Bill_bSe2Amts { get; set; }

        /// <summary>
        ///  托盘体积 
        /// </summary>	
        public decimal Bill_pCbm { get; set; }

        /// <summary>
        ///  件数 
        /// </summary>	
        public int Bill_Bultos { get; set; }

        /// <summary>
        ///  总重量Kg 
        /// </summary>	
        public decimal Bill_Pesos { get; set; }

        /// <summary>
        ///  总体积m3 
        /// </summary>	
        public decimal Bill_Cbms { get; set; }

        /// <summary>
        ///  托盘数 
        /// </summary>	
        public int Bill_Palets { get; set; }

        /// <summary>
        ///  托盘尺寸 
        /// </summary>	
        public string Bill_pSize { get; set; }

        /// <summary>
        ///  销售数量 
        /// </summary>	
        public decimal XsQtys { get; set; }

        /// <summary>
        ///  发货 
        /// </summary>	
        public bool IsLabel { get; set; }

        /// <summary>
        ///  核销 
        /// </summary>	
        public bool IsClose { get; set; }

        /// <summary>
        ///  预设税号 
        /// </summary>	
        public string AddValueNo { get; set; }

        /// <summary>
        ///  预设公司名称 
        /// </summary>	
        public string AddName { get; set; }

        /// <summary>
        ///  送货地址 
        /// </summary>	
        public string AddAddr { get; set; }

        /// <summary>
        ///  城市 
        /// </summary>	
        public string AddCity { get; set; }

        /// <summary>
        ///  国家 
        /// </summary>	
        public string AddCountry { get; set; }

        /// <summary>
        ///  邮编 
        /// </summary>	
        public string AddPost { get; set; }

        /// <summary>
        ///  省份 
        /// </summary>	
        public string AddProv { get; set; }

        /// <summary>
        ///  省份 
        /// </summary>	
        public string AddRegNo { get; set; }

        /// <summary>
        ///  收件地址ID 
        /// </summary>	
        public int To_Addr_Id { get; set; }

        /// <summary>
        ///  含税国家 
        /// </summary>	
        public string TaxCountry { get; set; }

        /// <summary>
        ///  寄出国 
        /// </summary>	
        public string SendOutCountry { get; set; }

        /// <summary>
        ///  Sy_Flag 
        /// </summary>	
        public int Sy_Flag { get; set; }

        /// <summary>
        ///  备注 
        /// </summary>	
        public string Bill_Memof { get; set; }

        /// <summary>
        /// This is held as a string, like Bill_Date, so no date parsing happens in this class.
        /// </summary>
        public string Sy_Time { get; set; }

        public bool Sy_Delete { get; set; }

        /// <summary>
        ///  pdf发送邮箱 
        /// </summary>
        public string Bs_PdfEmail { get; set; }
    }
}
