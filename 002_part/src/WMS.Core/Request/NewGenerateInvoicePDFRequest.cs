/*
 * Addresses OasAddress at WebService/OASForCsSystem.svc/NewGenerateInvoicePDF and, unlike
 * GenerateInvoicePDFRequest, carries only three strings: AccCode, Type and Code.
 */
namespace WMS.Core.Request
{
    public class NewGenerateInvoicePDFRequest : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{OasAddress}WebService/OASForCsSystem.svc/NewGenerateInvoicePDF";
            }
        }

        public string AccCode { get; set; }

        public string Type { get; set; }

        public string Code { get; set; }
    }
}
