/*
 * Builds its URL from OasAddress rather than ServerAddress, appending
 * WebService/OASForCsSystem.svc/GetBRTTPS with no separator, so OasAddress must end in a slash.
 * Every parameter is a string, including isEbp, which GetGoodsByIdRequest types as bool.
 */
namespace WMS.Core.Request
{
    public class GetBRTTPSRequest : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{OasAddress}WebService/OASForCsSystem.svc/GetBRTTPS";
            }
        }

        public string post { get; set; }

        public string packType { get; set; }

        public string countryCode { get; set; }

        public string isEbp { get; set; }

        public string cif { get; set; }

        public string Customer { get; set; }

        public string Corp_Id { get; set; }

        public string Tps_Label { get; set; }

        public string Accnt_Name { get; set; }
    }
}
