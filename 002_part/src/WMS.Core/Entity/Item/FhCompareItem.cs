/*
 * Plain data row that holds a goods record's identifying texts next to two integer quantities,
 * Jh_Qty and Fh_Qty; the class does no arithmetic on them.
 */
using System;

namespace WMS.Core.Entity
{
    public class FhCompareItem
    {
        public Int32 Goods_Id { get; set; }
        public Int32 Jh_Qty { get; set; }
        public Int32 Fh_Qty { get; set; }
        public string Goods_Code { get; set; }
        public string Goods_Name { get; set; }
        public string Model { get; set; }
        public string Unit { get; set; }
        public string MeshCode { get; set; }
        public string BarCode { get; set; }
    }
}
