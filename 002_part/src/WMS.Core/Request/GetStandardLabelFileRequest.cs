/*
 * Goes to OasAddress, not ServerAddress, at WebService/OASForCsSystem.svc/GetStandardLabelFile.
 * Srv_Id and Bill_Id are integer parameters, and Bill_Code, Accnt_Name, TpsType and Code are
 * strings.
 */
namespace WMS.Core.Request
{
    public class GetStandardLabelFileRequest : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{OasAddress}WebService/OASForCsSystem.svc/GetStandardLabelFile";
            }
        }

        public int Srv_Id { get; set; }

        public int Bill_Id { get; set; }

        public string Bill_Code { get; set; }

        public string Accnt_Name { get; set; }

        public string TpsType { get; set; }

        public string Code { get; set; }
    }
}
