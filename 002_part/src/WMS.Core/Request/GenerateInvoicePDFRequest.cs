/*
 * Unlike the ServerAddress calls, this request goes to OasAddress at
 * WebService/OASForCsSystem.svc/GenerateInvoicePDF. It carries the bill as Srv_Id, Bill_Id and
 * Bill_Code, plus Accnt_Name, CType, Token and an integer t.
 */
namespace WMS.Core.Request
{
    public class GenerateInvoicePDFRequest : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{OasAddress}WebService/OASForCsSystem.svc/GenerateInvoicePDF";
            }
        }

        public int Srv_Id { get; set; }

        public int Bill_Id { get; set; }

        public string Bill_Code { get; set; }

        public string Accnt_Name { get; set; }

        public string CType { get; set; }

        public string Token { get; set; }

        public int t { get; set; }
    }
}
