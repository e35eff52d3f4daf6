namespace WMS.Core.Entity
{
    /// <summary>
    /// One display language entry. Nothing here is validated or defaulted, so every string starts
    /// null.
    /// </summary>
    public class LanguageItem
    {
		 
		/// <summary>
		///  主键 
		/// </summary>	
		public int Language_ID {get;set;}
		 
		/// <summary>
		///  语言编码 
		/// </summary>	
		public string Sl_Code {get;set;}
		 
		/// <summary>
		///  语言名称 
		/// </summary>	
		public string Sl_Name {get;set;}
		 
		/// <summary>
		///  语言显示 
		/// </summary>	
		public string Sl_Show {get;set;}
		 
		/// <summary>
		///  账套代码 
		/// </summary>	
		public string AccCode {get;set;}



    }
}
