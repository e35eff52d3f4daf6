/*
 * Request for the UpOutDepotFHsBulto route that sends Bulto and Id as int query pairs. Both
 * default to 0 if the caller sets neither.
 */
using WMS.Core.Attributes;
using WMS.Core.Entity;
using WMS.Core.Query;
using WMS.Dto;

namespace WMS.Core.Request
{
    public class UpOutDepotFHsBulto: BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/SellCatOutDepot/UpOutDepotFHsBulto";
            }
        }

        public int Bulto { get; set; }

        public int Id { get; set; }
    }
}
