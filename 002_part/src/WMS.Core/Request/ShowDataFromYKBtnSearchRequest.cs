/*
 * Has the same shape as ShowDataFromBtnSearchRequest, a key plus start and end strings, but is
 * routed to api/SellCatOutDepot/ShowDataFromYKBtnSearch on ServerAddress.
 */
namespace WMS.Core.Request
{
    public class ShowDataFromYKBtnSearchRequest : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/SellCatOutDepot/ShowDataFromYKBtnSearch";
            }
        }

        public string key { get; set; }

        public string start { get; set; }

        public string end { get; set; }
    }
}
