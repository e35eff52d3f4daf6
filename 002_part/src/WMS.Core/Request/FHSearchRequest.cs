/*
 * Calls api/SellCatOutDepot/FHSearch on ServerAddress with a bill code string as its only
 * parameter.
 */
namespace WMS.Core.Request
{
    public class FHSearchRequest : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/SellCatOutDepot/FHSearch";
            }
        }

        public string billCode { get; set; }
    }
}
