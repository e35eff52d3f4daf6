/*
 * Sorts in place with StrategyService's comparer, keyed by "LastInTime" for containers and
 * "ProductionTime" otherwise.
 */
using System.Collections.Generic;
using System.Linq;
using wms.service.IService;

namespace wms.service.Service
{
    public class FIFOStrategyService : IWorkStrategyService
    {
        private int _days { get; set; }

        private bool _isContainer { get; set; }

        private FIFOStrategyService()
        {
        }

        public FIFOStrategyService(int days, bool isContainer)
        {
            _days = days;
            _isContainer = isContainer;
        }

        public List<LocationForStrategyInfo> Filter(List<LocationForStrategyInfo> listLocation)
        {
            if (listLocation == null || !listLocation.Any())
            {
                return listLocation;
            }
            // List.Sort reorders the caller's list itself. The returned ToList is a separate copy
            // in that same order.
            if (_isContainer)
            {
                listLocation.Sort(new StrategyService.LocationForStrategyInfoComparer("LastInTime"));
            }
            else
            {
                listLocation.Sort(new StrategyService.LocationForStrategyInfoComparer("ProductionTime"));
            }
            return listLocation.ToList();
        }
    }
}
