namespace WMS.Core.Entity
{
    /// <summary>
    /// IsCancel is an int, not a bool; when unset it is 0.
    /// </summary>
    public class GOutDepot
    {
        /// <summary>
        /// 撤销拣货标志
        /// </summary>
        public int IsCancel { get; set; }
        /// <summary>
        /// 单据号
        /// </summary>
        public string Bill_Code { get; set; }
        /// <summary>
        /// Applymser
        /// </summary>
        public string User_Name { get; set; }
    }
}
