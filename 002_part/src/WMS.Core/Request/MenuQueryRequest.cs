/*
 * Calls api/Menu/GetMenuList on ServerAddress and sends a QueryParameters object, which is null
 * until assigned.
 */
using WMS.Core.Query;

namespace WMS.Core.Request
{
    public class MenuQueryRequest : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/Menu/GetMenuList";
            }
        }

        public QueryParameters parameters { get; set; }
    }
}
