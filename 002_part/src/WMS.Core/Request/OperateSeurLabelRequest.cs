/*
 * Goes to OasAddress at WebService/OASForCsSystem.svc/OperateSeurLabel, carrying the bill as
 * Srv_Id, Bill_Id and Bill_Code, plus an Accnt_Name string and an Operate string.
 */
namespace WMS.Core.Request
{
    public class OperateSeurLabelRequest : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{OasAddress}WebService/OASForCsSystem.svc/OperateSeurLabel";
            }
        }

        public int Srv_Id { get; set; }

        public int Bill_Id { get; set; }

        public string Bill_Code { get; set; }

        public string Accnt_Name { get; set; }

        public string Operate { get; set; }
    }
}
