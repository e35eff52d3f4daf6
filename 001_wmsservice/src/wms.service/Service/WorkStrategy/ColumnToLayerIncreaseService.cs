/*
 * Orders locations by ascending Sort into a new list. OrderBy is stable, so ties keep their input
 * order. A null or empty input comes back unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using wms.service.IService;

namespace wms.service.Service
{
    public class ColumnToLayerIncreaseService : IWorkStrategyService
    {
        public List<LocationForStrategyInfo> Filter(List<LocationForStrategyInfo> listLocation)
        {
            if (listLocation == null || !listLocation.Any())
            {
                return listLocation;
            }
            return listLocation.OrderBy(p => p.Sort).ToList();
        }
    }
}
