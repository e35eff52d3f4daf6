namespace WMS.Core.Entity
{
    /// <summary>
    /// One picker or reviewer task row for a bill, keyed by Srv_Id and Bill_Id. IsSend is an int
    /// here but a bool on OutDepot, so copying between them needs an explicit mapping. Jh_Prog is a
    /// float, so a test such as Jh_Prog == 1 can miss a value that rounding left just below 1.
    /// </summary>
    public class SallCatOutDepotFHOrderItem
    {
        /// <summary>
        ///  用户ID 
        /// </summary>	
        public int Rv_Id { get; set; }

        /// <summary>
        ///  用户类型 
        /// </summary>	
        public int Rv_Type { get; set; }

        /// <summary>
        ///  拣货员或复核员编码 
        /// </summary>	
        public string Rv_Code { get; set; }

        /// <summary>
        ///  true暂停、false正常 
        /// </summary>	
        public bool IsPause { get; set; }

        /// <summary>
        ///  单据类型 
        /// </summary>	
        public string Bill_Type { get; set; }

        /// <summary>
        ///  主键 
        /// </summary>	
        public string Bill_Code { get; set; }

        /// <summary>
        ///  记录数 
        /// </summary>	
        public int Bill_Rows { get; set; }

        /// <summary>
        ///  主键 
        /// </summary>	
        public int Srv_Id { get; set; }
        
        /// <summary>
        ///  主键 
        /// </summary>	
        public int Bill_Id { get; set; }

        /// <summary>
        ///  主键 
        /// </summary>	
        public int Emp_Id { get; set; }

        /// <summary>
        ///  复核进度 
        /// </summary>	
        public float Jh_Prog { get; set; }

        /// <summary>
        ///  是否已经获取服务单 
        /// </summary>	
        public int IsSend { get; set; }

        /// <summary>
        /// cBkt
        /// </summary>
        public string cBkt { get; set; }

        /// <summary>
        /// 是否已经打发货单
        /// </summary>
        public bool IsBfh { get; set; }
    }
}
