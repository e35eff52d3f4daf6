/*
 * Request for the SCFhCode route with one string, Bill_Code, sent under that exact name as a
 * URL-encoded query pair.
 */
using WMS.Core.Attributes;
using WMS.Core.Query;
using WMS.Core.Entity;

namespace WMS.Core.Request
{
    public class SCFhCode : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/SellCatOutDepot/SCFhCode";
            }
        }

        public string Bill_Code { get; set; }
    }
}
