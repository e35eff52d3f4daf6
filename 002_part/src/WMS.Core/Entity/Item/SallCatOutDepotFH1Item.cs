/*
 * Flat row of integer ids, string fields and two decimal totals, with no behavior.
 */
using System;

namespace WMS.Core.Entity
{
    public class SallCatOutDepotFH1Item
    {
        public Int32 Sub_Id_A { get; set; }
        public Int32 Sub_Id_R { get; set; }
        public Int32 Srv_Id { get; set; }
        public Int32 Bill_Id { get; set; }
        public Int32 Bkt_Srv { get; set; }
        public Int32 Bkt_Bill { get; set; }
        /// <summary>
        /// cSelect is typed as String, so it can be null and readers must handle that.
        /// </summary>
        public String cSelect { get; set; }
        public String Su_Name { get; set; }
        public String Bill_Date { get; set; }
        public String Bill_Code { get; set; }
        /// <summary>
        /// Bill_Cbms and Bill_Pesos are decimal and read 0 when not set.
        /// </summary>
        public Decimal Bill_Cbms { get; set; }
        public Decimal Bill_Pesos { get; set; }
        public String BarCode { get; set; }
    }
}
