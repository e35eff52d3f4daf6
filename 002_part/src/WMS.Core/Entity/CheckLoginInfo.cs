namespace WMS.Core.Entity
{
    /// <summary>
    /// Login data for one employee. The four Is* role flags are independent, so one employee may
    /// hold several roles at once, and all of them start false.
    /// </summary>
    public class CheckLoginInfo
    {
        /// <summary>
        ///  主键 
        /// </summary>	
        public int Emp_Id { get; set; }
        /// <summary>
        /// 员工编码
        /// </summary>	
        public string Emp_Code { get; set; }
        /// <summary>
        /// 简称
        /// </summary>	
        public string Emp_Name { get; set; }
        /// <summary>
        /// 密码
        /// </summary>	
        public string Emp_Pwd { get; set; }
        public string AdminPwd {get;set;}
		/// <summary>
        /// 是否初次登陆 true需要修改密码  false不修改密码
        /// </summary>	
        public bool Emp_edtPwd { get; set; }

        /// <summary>
        /// 拣货员
        /// </summary>	
        public bool IsJhy { get; set; }
        /// <summary>
        /// 复核员
        /// </summary>	
        public bool IsFhy { get; set; }
        /// <summary>
        /// 业务员
        /// </summary>	
        public bool IsYwy { get; set; }

        /// <summary>
        /// Role flag like IsJhy, IsFhy and IsYwy; false unless set.
        /// </summary>
        public bool IsYyy { get; set; }

    }
}
