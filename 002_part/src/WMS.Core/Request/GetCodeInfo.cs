/*
 * Request for the GetCodeInfo route. Query pair keys are the exact property names, so BIll_Id is
 * sent with that casing, alongside Type.
 */
using System;
using WMS.Core.Attributes;
using WMS.Core.Entity;
using WMS.Core.Query;
using WMS.Dto;

namespace WMS.Core.Request
{
    public class GetCodeInfo: BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/SellCatOutDepot/GetCodeInfo";
            }
        }
        public int BIll_Id { get; set; }
        public string Type { get; set; }
    }
}
