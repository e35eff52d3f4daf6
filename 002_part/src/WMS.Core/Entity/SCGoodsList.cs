/*
 * Despite the name, one goods row rather than a collection, with bulto and pallet counts, an
 * SSCCType text and Sy_Date kept as a string.
 */
using System;

namespace WMS.Core.Entity
{
    public class SCGoodsList
    {
        public string Bill_Code { get; set; }
        public string Goods_name { get; set; }
        public Int32 Goods_Id { get; set; }
        public string Goods_Code { get; set; }
        public Int32 Bill_ID { get; set; }
        public int Bill_Bulto { get; set; }
        public Int32 Bill_Palet { get; set; }
        public string SSCCType { get; set; }
        public string Sy_Date { get; set; }
    }
}
