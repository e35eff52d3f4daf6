/*
 * Extends SeurLabel with many more weight, volume, payment, Tps contact and flag fields; it adds
 * no methods, so all values depend on whoever fills it.
 */
using System;

namespace WMS.Core.Entity
{
    public class SeurLabelInfo:SeurLabel
    {
        public Decimal Bill_Pesos { get; set; }
        public Decimal Bill_Cbms { get; set; }
        /// <summary>
        /// Nothing here links Bultos2 and Bill_Bultos2, so each must be set on its own.
        /// </summary>
        public int Bultos2 { get; set; }
        public int Bill_Bultos2 { get; set; }
        public bool IsBfh { get; set; }
        public Decimal Bill_pCbm { get; set; }
        public int Tps_Id { get; set; }
        public string Ebp_Bill_Code { get; set; }
        public string PayMode { get; set; }
        /// <summary>
        /// PayMode is text and PayModeObj an int; nothing here keeps the two in step.
        /// </summary>
        public int PayModeObj { get; set; }
        /// <summary>
        /// xsSy_Flag and Xs_Sy_Flag differ only in case; C# treats them as separate properties, so
        /// setting one leaves the other unchanged.
        /// </summary>
        public int xsSy_Flag { get; set; }
        public bool IsOut { get; set; }
        public Decimal Xs_Amts { get; set; }
        public Decimal Xt_Amts { get; set; }
        public string Ebp_Pay_Label { get; set; }
        public int Xs_Sy_Flag { get; set; }
        public int xsAct_Id { get; set; }
        /// <summary>
        /// ArriveDays and MaxHeight are decimal and read 0 when unset.
        /// </summary>
        public Decimal ArriveDays { get; set; }
        public Decimal MaxHeight { get; set; }
        public string Memof { get; set; }
        public string Tps_Code { get; set; }
        public string Tps_Corp_Name { get; set; }
        public string Tps_Contact { get; set; }
        public string Tps_Tell { get; set; }
        public string Tps_Email { get; set; }
        public string Tps_Web { get; set; }
        public string Tps_Memof { get; set; }
        public string Cur_Date { get; set; }
        public string Act_Name { get; set; }
        public string CIF { get; set; }
        public string Boc_Symbol { get; set; }
        public bool IsValidTo_Post { get; set; }
        public bool IsValidFrom_Post { get; set; }
        public string Old_To_Memof { get; set; }
        public int Old_Bill_Bultos { get; set; }
        public bool OpenAutoTps { get; set; }
        public bool IsEbp { get; set; }
        public int Calcu { get; set; }
        public int Cubicaje { get; set; }
        /// <summary>
        /// Pesox is a string, unlike the decimal Bill_Pesos, so it must be parsed before
        /// arithmetic.
        /// </summary>
        public string Pesox { get; set; }
        public bool lbl_Bill { get; set; }
        public bool Is_Seur { get; set; }
        /// <summary>
        /// IsCancel is an int rather than a bool, so it may take values other than 0 and 1.
        /// </summary>
        public int IsCancel { get; set; }
        public string Ch_Bill_Code { get; set; }
        public string SsccNo { get; set; }
        public string TaxCertRegNo { get; set; }
        public string TELL { get; set; }
    }
}
