/*
 * Request for api/TzdDicts/GetbyGroupNo. The class name and the route name differ, and GroupNo is
 * sent as a query pair.
 */
using WMS.Core.Attributes;
using WMS.Core.Query;
using WMS.Core.Entity;

namespace WMS.Core.Request
{
    public class GetTzdDictsRequest : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/TzdDicts/GetbyGroupNo";
            }
        }

        public string GroupNo { get; set; }

    }
}
