/*
 * Targets api/Print/GetTemplates under ServerAddress and passes a formName string.
 */
namespace WMS.Core.Request
{
    public class GetTemplatesRequest : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/Print/GetTemplates";
            }
        }

        public string formName { get; set; }
    }
}
