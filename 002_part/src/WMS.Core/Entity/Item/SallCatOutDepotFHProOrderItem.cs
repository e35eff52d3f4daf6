/*
 * Bill row holding counts Bill_Rows, Bill_Qtys and FhQtys, a float Fh_Prog, a Sy_Time timestamp
 * and Xs_-prefixed linked ids.
 */
using System;

namespace WMS.Core.Entity
{
    public class SallCatOutDepotFHProOrderItem
    {
        public Int32 Srv_Id { get; set; }
        public Int32 Bill_Id { get; set; }
        public string Bill_Code { get; set; }
        public string Bill_Date { get; set; }
        public Int32 Bill_Rows { get; set; }
        public Int32 Bill_Qtys { get; set; }
        public Int32 FhQtys { get; set; }
        public Boolean IsModify { get; set; }
        public Int32 Xs_Srv_Id { get; set; }
        public Int32 Xs_Bill_Id { get; set; }
        public string Emp_Name { get; set; }
        public String Corp_Code { get; set; }
        public String Corp_Name { get; set; }
        /// <summary>
        /// The class does not derive Fh_Prog from FhQtys and Bill_Qtys, so whoever fills the row
        /// must set it.
        /// </summary>
        public float Fh_Prog { get; set; }
        /// <summary>
        /// Sy_Time reads DateTime.MinValue when not set.
        /// </summary>
        public DateTime Sy_Time { get; set; }

        public String TimeUser { get; set; }
    }
}
