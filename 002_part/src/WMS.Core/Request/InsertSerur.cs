/*
 * Request for the InsertSerur route. Its info list of SeurLabelInfo is serialized to JSON as the
 * body; a null list goes to the query instead.
 */
using System.Collections.Generic;
using WMS.Core.Attributes;
using WMS.Core.Query;
using WMS.Core.Entity;

namespace WMS.Core.Request
{
    public class InsertSerur : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/SellCatOutDepot/InsertSerur";
            }
        }

        public List<SeurLabelInfo> info { get; set; }

    }
}
