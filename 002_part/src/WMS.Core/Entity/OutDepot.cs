namespace WMS.Core.Entity
{
    public class OutDepot
    {
        /// <summary>
        ///  发货单用户ID 
        /// </summary>	
        public int Rv_Id { get; set; }

        /// <summary>
        ///  内部线路[订单主表源线路号] 
        /// </summary>	
        public int Ch_Srv { get; set; }

        /// <summary>
        ///  内部线路[订单单据号] 
        /// </summary>	
        public int Ch_Bill { get; set; }

        /// <summary>
        ///  分销订单[Ys_Srv_Id、Ys_Bill_Id]有效标志 
        /// </summary>	
        public int Ys_Type { get; set; }
        /// <summary>
        ///  (商城)线上订单主表ID 
        /// </summary>	
        public int Ys_Srv_Id { get; set; }

        /// <summary>
        ///  (商城)线上订单主表BillID 
        /// </summary>	
        public int Ys_Bill_Id { get; set; }

        /// <summary>
        ///  主键 
        /// </summary>	
        public int Srv_Id { get; set; }

        /// <summary>
        ///  主键 
        /// </summary>	
        public int Bill_Id { get; set; }

        /// <summary>
        ///  往来单位代码 
        /// </summary>	
        public int Comp_Id { get; set; }

        /// <summary>
        ///  用户 
        /// </summary>	
        public int User_Id { get; set; }
        
        /// <summary>
        ///  客户 
        /// </summary>	
        public int Corp_Id { get; set; }

        /// <summary>
        ///  业管员 
        /// </summary>	
        public int Emp_Id { get; set; }

        /// <summary>
        ///  拣货员Id 
        /// </summary>	
        public int Emp_Id2 { get; set; }

        /// <summary>
        ///  账户 
        /// </summary>	
        public int Act_Id { get; set; }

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
        ///  允许欠款金额 
        /// </summary>	
        public int Facc_Max { get; set; }

        /// <summary>
        ///  价格类型 
        /// </summary>	
        public int PriceType { get; set; }

        /// <summary>
        ///  转化比率 
        /// </summary>	
        public decimal Boc_Rates { get; set; }

        /// <summary>
        ///  付款方式 
        /// </summary>	
        public string PayMode { get; set; }
        /// <summary>
        ///  付款方式 
        /// </summary>	
        public int PayModeObj { get; set; }

        /// <summary>
        ///  单据类型 
        /// </summary>	
        public string Bill_Type { get; set; }

        /// <summary>
        ///  单据编码 
        /// </summary>	
        public string Bill_Code { get; set; }

        /// <summary>
        ///  单据日期 
        /// </summary>	
        public string Bill_Date { get; set; }

        /// <summary>
        ///  本位币日期 
        /// </summary>	
        public string Bill_bDate { get; set; }

        /// <summary>
        ///  联系人 
        /// </summary>	
        public string Bill_Staff { get; set; }
        /// <summary>
        ///  根据客户账期,统计应收日期 
        /// </summary>	
        public string Bill_Khzj { get; set; }

        /// <summary>
        ///  备注 
        /// </summary>	
        public string Bill_Memof { get; set; }

        /// <summary>
        ///  记录数 
        /// </summary>	
        public int Bill_Rows { get; set; }

        /// <summary>
        ///  数量 
        /// </summary>	
        public decimal Bill_Qtys { get; set; }

        /// <summary>
        ///  数量 
        /// </summary>	
        public int Bill_Packs { get; set; }

        /// <summary>
        ///  金额 
        /// </summary>	
        public decimal Bill_XsAmts { get; set; }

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
        public decimal Bill_SkAmts { get; set; }

        /// <summary>
        ///  金额 
        /// </summary>	
        public decimal Bill_Rebate { get; set; }

        /// <summary>
        ///  金额 
        /// </summary>	
        public decimal Bill_Amts { get; set; }

        /// <summary>
        ///  核销金额 
        /// </summary>	
        public decimal Bill_1sAmts { get; set; }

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
        ///  金额 
        /// </summary>	
        public decimal Bill_bSkAmts { get; set; }

        /// <summary>
        ///  金额 
        /// </summary>	
        public decimal Bill_bAmts { get; set; }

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
        ///  托盘体积 
        /// </summary>	
        public decimal Bill_pCbm { get; set; }

        /// <summary>
        ///  件数 
        /// </summary>	
        public int Bill_Bultos { get; set; }

        /// <summary>
        ///  收件地址ID 
        /// </summary>	
        public int To_Addr_Id { get; set; }

        /// <summary>
        ///  销售数量 
        /// </summary>	
        public decimal XsQtys { get; set; }

        /// <summary>
        ///  拣货数量 
        /// </summary>	
        public decimal JhQtys { get; set; }

        /// <summary>
        ///  复核数量 
        /// </summary>	
        public int FhQtys { get; set; }

        /// <summary>
        ///  增值税类型 
        /// </summary>	
        public int IvaMode { get; set; }

        /// <summary>
        ///  标准版VLsh 
        /// </summary>	
        public bool lAmpadi { get; set; }

        /// <summary>
        ///  是否需要发票 
        /// </summary>	
        public bool IsIva { get; set; }

        /// <summary>
        ///  打包完毕 
        /// </summary>	
        public bool IsWjz { get; set; }

        /// <summary>
        ///  备货完毕 
        /// </summary>	
        public bool IsDepot { get; set; }

        /// <summary>
        ///  禁止拣货 
        /// </summary>	
        public bool IsSend { get; set; }

        /// <summary>
        ///  开始复核 
        /// </summary>	
        public bool IsCwsh { get; set; }

        /// <summary>
        ///  禁止复核[完成标志] 
        /// </summary>	
        public bool IsJh { get; set; }

        /// <summary>
        ///  财务结算完成 
        /// </summary>	
        public bool IsFh { get; set; }

        /// <summary>
        ///  财务发货 
        /// </summary>	
        public bool IsLabel { get; set; }

        /// <summary>
        ///  客户收货 
        /// </summary>	
        public bool IsBfh { get; set; }

        /// <summary>
        ///  商城订单,"是否"能盘点 
        /// </summary>	
        public bool IsEbp { get; set; }

        /// <summary>
        ///  商城订单 
        /// </summary>	
        public string EbpType { get; set; }

        /// <summary>
        ///  核对时间 
        /// </summary>	
        public string Cw_Time { get; set; }

        /// <summary>
        ///  核对备注 
        /// </summary>	
        public string Cw_Note { get; set; }

        /// <summary>
        ///  付款方式 
        /// </summary>	
        public string Cw_PayMode { get; set; }

        /// <summary>
        ///  发货标志 
        /// </summary>	
        public string Cw_fhbz { get; set; }

        /// <summary>
        ///  发货完成时间 
        /// </summary>	
        public string Jh_Time { get; set; }

        /// <summary>
        ///  收货时间 
        /// </summary>	
        public string Wc_Time { get; set; }

        /// <summary>
        ///  发货时间 
        /// </summary>	
        public string SendTime { get; set; }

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
        /// 是否询问打印发票地址
        /// </summary>	
        public bool ifPrintInvoiceAddress { get; set; }

        /// <summary>
        /// 出货日期
        /// </summary>	
        public string WillRecDate { get; set; }

        /// <summary>
        /// 原出货日期
        /// </summary>
        public string OriginWillRecDate { get; set; }

        /// <summary>
        ///  Sy_Flag 
        /// </summary>	
        public int Sy_Flag { get; set; }

        /// <summary>
        ///  集装箱费 
        /// </summary>	
        public decimal Bill_DdCost { get; set; }

        /// <summary>
        ///  核销金额 
        /// </summary>	
        public string Bill_1sDdCost { get; set; }
        /// <summary>
        ///  审核标志 
        /// </summary>	
        public bool Checked { get; set; }

        /// <summary>
        ///  审核人 
        /// </summary>	
        public string CheckMan { get; set; }

        /// <summary>
        ///  审核日期 
        /// </summary>	
        public string CheckTime { get; set; }

        /// <summary>
        /// A string like the other times here, null until set.
        /// </summary>
        public string Sy_Time { get; set; }

        /// <summary>
        ///  pdf发送邮箱 
        /// </summary>	
        public string Bs_PdfEmail { get; set; }

        /// <summary>
        ///  pdf发送时间 
        /// </summary>	
        public string Bs_PdfTime { get; set; }

        /// <summary>
        ///  佣金担保 
        /// </summary>	
        public bool CommissionGuarantee { get; set; }

        /// <summary>
        ///  销售单号 
        /// </summary>	
        public string Xs_Code { get; set; }

        /// <summary>
        ///  操作时间 
        /// </summary>	
        public string fhTime { get; set; }

        /// <summary>
        ///  客户简称 
        /// </summary>	
        public string Trade_Name { get; set; }

        /// <summary>
        ///  该发货单的申请Id 
        /// </summary>	
        public int ApplyId { get; set; }

        /// <summary>
        ///  客户等级 
        /// </summary>	
        public string Corp_Level { get; set; }

        /// <summary>
        ///  是否逾期未反馈 
        /// </summary>	
        public string OverdueFeedback { get; set; }
    }
}
