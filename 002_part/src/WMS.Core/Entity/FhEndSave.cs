/*
 * Save payloads: EbpFhSave pairs a code and a goods id with a quantity, and FhEndEbpSave extends
 * FhEndSave with an Ebp_Bill_Code while keeping its two ints and its label.
 */
namespace WMS.Core.Entity
{
    public class EbpFhSave
    {
        public string Ebp_Bill_Code { get; set; }

        public int Goods_Id { get; set; }
        
        public int fhQty { get; set; }
    }

    public class FhEndSave
    {
        public int Xs_Srv { get; set; }

        public int Xs_Bill { get; set; }

        public string Tps_Label { get; set; }
        
    }

    public class FhEndEbpSave:FhEndSave
    {
        public string Ebp_Bill_Code { get; set; }
    }
}
