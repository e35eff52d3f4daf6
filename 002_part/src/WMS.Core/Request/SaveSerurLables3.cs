/*
 * Request for the SaveSerurLables3 route carrying one SeurLabels3 object. BaseRequest places it in
 * the body or the query according to its namespace.
 */
using WMS.Core.Attributes;
using WMS.Core.Entity;
using WMS.Core.Query;
using WMS.Dto;

namespace WMS.Core.Request
{
    public class SaveSerurLables3: BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/SellCatOutDepot/SaveSerurLables3";
            }
        }

        public SeurLabels3 Seur { get; set; }
    }
}
