/*
 * Request for the SellCatOutDepot CreateEbpWriteZTAndYS route. BillId and SrvId are plain ints, so
 * both go into the query string, never the body.
 */
using WMS.Core.Attributes;
using WMS.Core.Entity;
using WMS.Core.Query;
using WMS.Dto;

namespace WMS.Core.Request
{
    public class CreateEbpWriteZTAndYS: BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/SellCatOutDepot/CreateEbpWriteZTAndYS";
            }
        }

        public int BillId { get; set; }

        public int SrvId { get; set; }
    }
}
