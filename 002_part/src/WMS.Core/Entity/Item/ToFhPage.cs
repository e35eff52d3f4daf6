/*
 * Groups four item objects and an OpenType string into one payload; each reference defaults to
 * null, so readers must check before use.
 */
using WMS.Core.Common;
using WMS.Core.Entity;

namespace WMS.Core.Entity { 
    public class ToFhPage
    {
        public SallCatOutDepotFhJhSumItem sumItem { get; set; }

        public SallCatOutDepotFhJhItem fhItem { get; set; }

        public EmpOrderInfo empInfo { get; set; }

        public SallCatOutDepotFHProOrderItem selectItem { get; set; }

        public string OpenType { get; set; }
    }

}
