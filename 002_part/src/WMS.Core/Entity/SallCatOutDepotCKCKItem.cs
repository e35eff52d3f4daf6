namespace WMS.Core.Entity
{
    /// <summary>
    /// Task counts for one storage location. Open tasks are iTasks minus WXitask, for example 10 -
    /// 4 = 6, and nothing here keeps WXitask at or below iTasks.
    /// </summary>
    public class SallCatOutDepotCKCKItem
    {
        /// <summary>
        ///  id 
        /// </summary>	
        public int Depot_Id { get; set; }

        /// <summary>
        ///  仓位代码 
        /// </summary>	
        public string Depot_Code { get; set; }

        /// <summary>
        ///  仓位名称 
        /// </summary>	
        public string Depot_Name { get; set; }

        /// <summary>
        ///  任务数量 
        /// </summary>	
        public int iTasks { get; set; }

        /// <summary>
        ///  已完成任务 
        /// </summary>	
        public int WXitask { get; set; }
    }
}
