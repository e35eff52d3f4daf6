/*
 * Request for api/Print/GetAllTemplates. It declares no properties of its own beyond route, so
 * only the route identifies the call.
 */
using WMS.Core.Attributes;
using WMS.Core.Entity;
using WMS.Core.Query;
using WMS.Dto;

namespace WMS.Core.Request
{
    public class GetAllTemplates:BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/Print/GetAllTemplates";
            }
        }
    }
}
