/*
 * Request for the GetToutDeotData route. ServerId and BillId, both ints, are sent as query pairs
 * named exactly after the properties.
 */
using WMS.Core.Attributes;
using WMS.Core.Query;
using WMS.Core.Entity;

namespace WMS.Core.Request
{
    public class GetToutDeotData : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/SellCatOutDepot/GetToutDeotData";
            }
        }

        public int ServerId { get; set; }

        public int BillId { get; set; }

    }
}
