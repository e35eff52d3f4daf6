/*
 * A BaseRequest despite its name, addressing api/Print/GetTemplatesByTemplateCode on ServerAddress
 * with one TemplateCode string.
 */
namespace WMS.Core.Request
{
    public class GetTemplatesByTemplateCode : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/Print/GetTemplatesByTemplateCode";
            }
        }

        public string TemplateCode { get; set; }
    }
}
