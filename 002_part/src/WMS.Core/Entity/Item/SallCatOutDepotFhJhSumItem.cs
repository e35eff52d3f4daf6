/*
 * Five integer totals, from dhQty to Day_Bulto, with no behavior; each defaults to 0.
 */
using System;

namespace WMS.Core.Entity
{
    public class SallCatOutDepotFhJhSumItem
    {
        public Int32 dhQty { get; set; }
        public Int32 Max_Bulto { get; set; }
        public Int32 Day_Bills { get; set; }
        public Int32 Day_Palet { get; set; }
        public Int32 Day_Bulto { get; set; }
    }
}
