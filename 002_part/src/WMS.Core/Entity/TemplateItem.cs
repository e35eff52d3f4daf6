using GalaSoft.MvvmLight;

namespace WMS.Core.Entity
{
    /// <summary>
    /// Plain auto-properties raise no change notifications, so bound views won't see edits. As a
    /// WMS.Core.Entity type it is sent as a JSON body when a request property holds it.
    /// LastModifyOn is held as text, so nothing here parses or formats it.
    /// </summary>
    public class TemplateItem
    {
		/// <summary>
		///  模板ID
		/// </summary>	
		public int ID {get;set;}
		 
		/// <summary>
		///  模板名称
		/// </summary>	
		public string Name {get;set;}
		 
		/// <summary>
		///  产品Code
		/// </summary>	
		public string TemplateCode {get;set;}
		 
		/// <summary>
		///  语言Code
		/// </summary>	
		public string LangCode {get;set;}
		 
		/// <summary>
		///  上报Code
		/// </summary>	
		public string AccCode {get;set;}
		 
		/// <summary>
		///  模板文件路径
		/// </summary>	
		public string MrtFileUrl {get;set;}
		 
		/// <summary>
		///  数据结构定义文件路径
		/// </summary>	
		public string DataStructureFileUrl {get;set;}
		 
		/// <summary>
		///  修改员工ID
		/// </summary>	
		public int LastModifyBy {get;set;}
		 
		/// <summary>
		///  最后修改时间
		/// </summary>	
		public string LastModifyOn {get;set;}
		 
		/// <summary>
		///  是否默认格式
		/// </summary>	
		public bool IsDefault {get;set;}
		 
		/// <summary>
		///  删除标志 
		/// </summary>	
		public int Sy_Delete {get;set;}
		 
		/// <summary>
		///  guid 
		/// </summary>	
		public string Sy_Guid {get;set;}
		 
		/// <summary>
		///  时间戳 
		/// </summary>	
		public int Sy_Stamp {get;set;}
		 
		/// <summary>
		///  报表存储过程 
		/// </summary>	
		public string DataSPT {get;set;}
		 
		/// <summary>
		///  对应打印窗体 
		/// </summary>	
		public string FormName {get;set;}
		 
		/// <summary>
		///  报表存储过程(应用到其它) 
		/// </summary>	
		public int SPTToOtherReport {get;set;}
		 
		/// <summary>
		///  零点客户端模板参数 
		/// </summary>	
		public string Parms {get;set;}

        /// <summary>
        ///  云打印模板ID 
        /// </summary>	
        public int Cs_Report_Id { get; set; }

        /// <summary>
        /// 是否自动打印
        /// </summary>	
        public bool IsAuto { get; set; }
    }
}
