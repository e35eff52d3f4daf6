/*
 * Request for api/Account/Sell_Cat_StockHz. Date1, Date2, key and Comps are all strings, so each
 * is sent as given, URL-encoded, with null sent empty.
 */
using WMS.Core.Attributes;
using WMS.Core.Entity;
using WMS.Core.Query;
using WMS.Dto;

namespace WMS.Core.Request
{
    public class Sell_Cat_StockHz: BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/Account/Sell_Cat_StockHz";
            }
        }

        public string Date1 { get; set; }

        public string Date2 { get; set; }

        public string key { get; set; }

        public string Comps { get; set; }
    }
}
