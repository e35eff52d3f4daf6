/*
 * Targets api/Menu/GetBasic. Because parameters is a WMS.Core.Query object, it is flattened into
 * query pairs such as PageIndex and PageSize.
 */
using WMS.Core.Attributes;
using WMS.Core.Query;

namespace WMS.Core.Request
{
    public class BasicQueryRequest : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/Menu/GetBasic";
            }
        }

        public QueryParameters? parameters { get; set; }
    }
}
