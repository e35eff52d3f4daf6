/*
 * Unlike the other requests here, it builds its route from AgbsApiAddress and adds its own leading
 * slash. dbname is sent as a query pair.
 */
using WMS.Core.Attributes;
using WMS.Core.Query;
using WMS.Core.Entity;

namespace WMS.Core.Request
{
    public class KZTSendBook : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{AgbsApiAddress}/KZTSendBook/SendBookService";
            }
        }

        public string dbname { get; set; }
    }
}
