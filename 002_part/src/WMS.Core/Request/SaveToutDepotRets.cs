/*
 * Request for the SaveToutDepotRets route that pairs a TableJson with a Type string. Type always
 * goes to the query; TbInfo goes wherever its namespace directs.
 */
using System;
using WMS.Core.Attributes;
using WMS.Core.Query;
using WMS.Core.Entity;

namespace WMS.Core.Request
{
    public class SaveToutDepotRets : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/SellCatOutDepot/SaveToutDepotRets";
            }
        }

        public TableJson TbInfo { get; set; }

        public string Type { get; set; }
    }
}
