/*
 * Request for the SellCatOutDepot CheckToutDepotRetTimeOut route carrying one int, BillId, which
 * BaseRequest turns into a BillId query pair.
 */
using WMS.Core.Attributes;
using WMS.Core.Entity;
using WMS.Core.Query;
using WMS.Dto;

namespace WMS.Core.Request
{
    public class CheckToutDepotRetTimeOut: BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/SellCatOutDepot/CheckToutDepotRetTimeOut";
            }
        }
      
        public int BillId { get; set; }
    }
}
