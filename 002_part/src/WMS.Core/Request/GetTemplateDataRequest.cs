/*
 * Targets api/Print/GetTemplateData under ServerAddress; the whole payload is the TeamplateBody
 * object in tBody.
 */
using WMS.Core.Entity;

namespace WMS.Core.Request
{
    public class GetTemplateDataRequest : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/Print/GetTemplateData";
            }
        }

        public TeamplateBody tBody { get; set; }
    }
}
