/*
 * Calls api/SellCatOutDepot/ShowDataFromBtnSearch on ServerAddress with a key plus start and end
 * values, all three kept as strings rather than dates.
 */
namespace WMS.Core.Request
{
    public class ShowDataFromBtnSearchRequest : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/SellCatOutDepot/ShowDataFromBtnSearch";
            }
        }

        public string key { get; set; }

        public string start { get; set; }

        public string end { get; set; }
    }
}
