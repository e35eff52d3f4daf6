/*
 * Request for the GetSellCatOutDetpotCxGridDate route carrying a Sell_Cat_OutDepotCxSearch object.
 * BaseRequest places it in the body or the query according to its type's namespace.
 */
using WMS.Core.Attributes;
using WMS.Core.Entity;
using WMS.Core.Query;
using WMS.Dto;

namespace WMS.Core.Request
{
    public class GetSellCatOutDetpotCxGridDate: BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/SellCatOutDepot/GetSellCatOutDetpotCxGridDate";
            }
        }

        public Sell_Cat_OutDepotCxSearch Req { get; set; }
    }
}
