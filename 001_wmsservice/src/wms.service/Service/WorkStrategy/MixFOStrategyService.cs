/*
 * Sorts by the comparer's "MixCount" key only when not working by container.
 */
using System.Collections.Generic;
using System.Linq;
using wms.service.IService;

namespace wms.service.Service
{
    public class MixFOStrategyService : IWorkStrategyService
    {
        private bool _isContainer { get; set; }

        private MixFOStrategyService()
        {
        }

        public MixFOStrategyService(bool isContainer)
        {
            _isContainer = isContainer;
        }

        public List<LocationForStrategyInfo> Filter(List<LocationForStrategyInfo> listLocation)
        {
            if (listLocation == null || !listLocation.Any())
            {
                return listLocation;
            }
            if (_isContainer)
            {
                // In container mode the caller's list is returned as the same instance, unsorted.
                return listLocation;
            }
            // This sort reorders the caller's list in place before the copy is returned.
            listLocation.Sort(new StrategyService.LocationForStrategyInfoComparer("MixCount"));
            return listLocation.ToList();
        }
    }
}
