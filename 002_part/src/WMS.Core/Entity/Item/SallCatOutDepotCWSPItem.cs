/*
 * Flat header row with bill code, date, user, row count and amount total, plus corporate and Tps
 * codes; dates and SendTime are kept as strings, not DateTime.
 */
using System;

namespace WMS.Core.Entity
{
    public class SallCatOutDepotCWSPItem
    {
        public string Bill_Code { get; set; }
        public string Bill_Date { get; set; }
        public string Bill_User { get; set; }
        public Int32 Bill_Rows { get; set; }
        public Decimal Bill_Amts { get; set; }
        public string SendTime { get; set; }
        public string Corp_Code { get; set; }
        public string Corp_Name { get; set; }
        public string Tps_Code { get; set; }
    }
}
