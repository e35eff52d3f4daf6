/*
 * Pairs a depot's integer code and name with an integer count, cntRow.
 */
using System;

namespace WMS.Core.Entity
{
    public class SallCatOutDepotFHAItem
    {
        public Int32 Depot_Code { get; set; }
        public string Depot_Name { get; set; }
        public Int32 cntRow { get; set; }
    }
}
