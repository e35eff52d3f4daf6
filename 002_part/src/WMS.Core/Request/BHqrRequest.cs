/*
 * Targets api/SellCatOutDepot/BHqr under ServerAddress, which must end in a slash because none is
 * inserted, and passes one bill code.
 */
namespace WMS.Core.Request
{
    public class BHqrRequest : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/SellCatOutDepot/BHqr";
            }
        }

        public string billCode { get; set; }
    }
}
