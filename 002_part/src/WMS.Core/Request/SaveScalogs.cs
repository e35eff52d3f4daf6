/*
 * Request for the SaveScalogs route. Its Dto list of T_OutDepot_ScanLogDto is a generic
 * collection, so BaseRequest serializes it to JSON as the body.
 */
using System.Collections.Generic;
using WMS.Core.Attributes;
using WMS.Core.Entity;
using WMS.Core.Query;
using WMS.Dto;

namespace WMS.Core.Request
{
    public class SaveScalogs: BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/SellCatOutDepot/SaveScalogs";
            }
        }
        public List<T_OutDepot_ScanLogDto> Dto { get; set; }
    }
}
