/*
 * Calls api/Print/GetTemplate on ServerAddress with a single integer, templateId.
 */
namespace WMS.Core.Request
{
    public class GetTemplateRequest : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/Print/GetTemplate";
            }
        }

        public int templateId { get; set; }
    }
}
