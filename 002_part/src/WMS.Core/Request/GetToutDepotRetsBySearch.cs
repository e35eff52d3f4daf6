/*
 * Request for the GetToutDepotRetsBySearch route. Start, End and SearchKey are plain strings, so
 * each is passed as whatever text the caller sets, URL-encoded.
 */
using WMS.Core.Attributes;
using WMS.Core.Query;
using WMS.Core.Entity;

namespace WMS.Core.Request
{
    public class GetToutDepotRetsBySearch : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/SellCatOutDepot/GetToutDepotRetsBySearch";
            }
        }

        public string Start { get; set; }

        public string End { get; set; }

        public string SearchKey { get; set; }
    }
}
