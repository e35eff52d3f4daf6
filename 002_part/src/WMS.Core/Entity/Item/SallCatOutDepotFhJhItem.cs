/*
 * Flat row combining ids for an employee, a Jh bill, an Xs bill, a corporation and Rv_Id, with
 * code and name texts and two Double maxima.
 */
using System;

namespace WMS.Core.Entity
{
    public class SallCatOutDepotFhJhItem
    {
        public Int32 Srv_Id { get; set; }
        public Int32 Comp_Id { get; set; }
        public string Bill_Type { get; set; }
        public Int32 User_Id { get; set; }
        public Int32 Emp_Id { get; set; }
        public string Emp_Name { get; set; }
        public string Bill_Date { get; set; }
        public Int32 Jh_Srv_Id { get; set; }
        public Int32 Jh_Bill_Id { get; set; }
        public string Jh_Bill_Code { get; set; }
        public Int32 Xs_Srv_Id { get; set; }
        public Int32 Xs_Bill_Id { get; set; }
        public Int32 Corp_Id { get; set; }
        public Int32 Rv_Id { get; set; }
        public string Xs_Bill_Code { get; set; }
        public string Xs_Bill_Memof { get; set; }
        public string Corp_Code { get; set; }
        public string Corp_Name { get; set; }
        public string Tps_Code { get; set; }
        public string Tps_Name { get; set; }
        /// <summary>
        /// MaxPeso and MaxCbm are Double, not Decimal like Bill_Pesos and Bill_Cbms elsewhere, so
        /// comparing them with those totals needs a conversion.
        /// </summary>
        public Double MaxPeso { get; set; }
        public Double MaxCbm { get; set; }

        /// <summary>
        /// IsBfh is a string here, while SeurLabelInfo and SallCatOutDepotFHLabelItem hold IsBfh as
        /// bool.
        /// </summary>
        public string IsBfh { get; set; }
    }

}
