/*
 * Request for the GetSptOutdepotcxbtnreprn route with serId, billId and billCode. These are the
 * same three values that UpdateTpsIdRequest and FhEbpEditOkRequest send to their routes.
 */
using WMS.Core.Attributes;
using WMS.Core.Entity;
using WMS.Core.Query;
using WMS.Dto;

namespace WMS.Core.Request
{
    public class GetSptOutdepotcxbtnreprn: BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/SellCatOutDepot/GetSptOutdepotcxbtnreprn";
            }
        }

        public int serId { get; set; }

        public int  billId { get; set; }

        public string billCode { get; set; }
    }
}
