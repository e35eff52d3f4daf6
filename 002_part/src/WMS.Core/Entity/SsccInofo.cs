/*
 * Flat row tying SDSscc and SDReference to goods, batch and date texts and integer counts; every
 * date is a string.
 */
namespace WMS.Core.Entity
{
    public class SsccInofo
    {
        public string Addr2 { get; set; }
        public string Goods_name { get; set; }
        public int Goods_Id { get; set; }
        public string TELL { get; set; }
        public string TaxCertRegNo { get; set; }
        /// <summary>
        /// Bultos, CntNum and Sub_Qty are separate ints; nothing here relates them.
        /// </summary>
        public int Bultos { get; set; }
        public int CntNum { get; set; }
        public int Sub_Qty { get; set; }
        public string SDReference { get; set; }
        public string SDSscc { get; set; }
        public string Goods_Batch { get; set; }
        public string Goods_EnDate { get; set; }
        public string sk_EnDate { get; set; }
        public string ACT_NAME_J { get; set; }
    }
}
