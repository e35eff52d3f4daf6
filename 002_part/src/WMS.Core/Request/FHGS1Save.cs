/*
 * Request for the FHGS1Save route. BaseRequest serializes its info list into JSON as the body and
 * adds no query pairs for it.
 */
using System.Collections.Generic;
using WMS.Core.Attributes;
using WMS.Core.Query;
using WMS.Core.Entity;

namespace WMS.Core.Request
{
    public class FHGS1Save : BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/SellCatOutDepot/FHGS1Save";
            }
        }

        public List<SCGoodsList> info { get; set; }

    }
}
