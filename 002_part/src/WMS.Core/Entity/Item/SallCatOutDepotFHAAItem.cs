/*
 * Flat row pairing Bill_Date and Bill_Text with Xs_-prefixed bill fields and corporate and Tps
 * codes; every date is a string.
 */
using System;

namespace WMS.Core.Entity
{
    public class SallCatOutDepotFHAAItem
    {
        public string Bill_Date { get; set; }
        public string Bill_Text { get; set; }
        public string Xs_Bill_Date { get; set; }
        public string Xs_Bill_Code { get; set; }
        public string Xs_Bill_User { get; set; }
        /// <summary>
        /// Xs_Bill_Rows is the only numeric field.
        /// </summary>
        public Int32 Xs_Bill_Rows { get; set; }
        public string Corp_Code { get; set; }
        public string Corp_Name { get; set; }
        public string Tps_Code { get; set; }
    }
}
