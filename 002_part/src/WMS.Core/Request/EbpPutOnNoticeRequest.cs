/*
 * Targets api/SellCatOutDepot/EbpPutOnNotice under ServerAddress and carries an orderInfo string
 * and a country code, both passed as given.
 */
namespace WMS.Core.Request
{
    public class EbpPutOnNoticeRequest : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/SellCatOutDepot/EbpPutOnNotice";
            }
        }

        public string orderInfo { get; set; }

        public string countryCode { get; set; }
    }
}
