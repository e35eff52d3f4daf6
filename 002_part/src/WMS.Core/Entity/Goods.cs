/*
 * Holds one goods row: id, code, two names, model, unit, two integer quantities, a barcode and
 * IsSelect, which is an int rather than a bool.
 */
using System.ComponentModel.DataAnnotations;

namespace WMS.Core.Entity
{
    public class Goods
    {        
        public int Goods_Id { get; set; }

        public string Goods_Code { get; set; }
        
        public string Goods_Name { get; set; }

        public string Goods_Name2 { get; set; }

        public string Model { get; set; }

        public string Unit { get; set; }

        public int Df_Qty { get; set; }

        public int Df_Qty2 { get; set; }

        public string BarCode { get; set; }

        public int IsSelect { get; set; }
    }
}
