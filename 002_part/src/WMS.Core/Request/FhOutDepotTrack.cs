/*
 * Request for the FhOutDepotTrack route carrying one Dto object. BaseRequest places it in the JSON
 * body or the query according to its type's namespace.
 */
using WMS.Core.Attributes;
using WMS.Core.Entity;
using WMS.Core.Query;
using WMS.Dto;

namespace WMS.Core.Request
{
    public class FhOutDepotTrack: BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/SellCatOutDepot/FhOutDepotTrack";
            }
        }
         public T_OutDepotTrackDto Dto { get; set; }
    }
}
