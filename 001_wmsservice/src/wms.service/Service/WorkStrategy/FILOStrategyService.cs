/*
 * Puts the most recently stored locations first. The caller's list is left in its original order.
 */
using System.Collections.Generic;
using System.Linq;
using wms.service.IService;

namespace wms.service.Service
{
    public class FILOStrategyService : IWorkStrategyService
    {
        private int _days { get; set; }

        private bool _isContainer { get; set; }

        private FILOStrategyService()
        {
        }

        public FILOStrategyService(int days, bool isContainer)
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
            List<LocationForStrategyInfo> result = null;
            if (_isContainer)
            {
                // Each location's key is the latest time among its stock rows. DefaultIfEmpty
                // turns an empty StockList into DateTime.MinValue. For example, A with rows on day
                // 1 and day 5 keys on day 5, so A comes before an empty location B.
                result = listLocation.OrderByDescending(p => p.StockList.Select(q => q.LastInTime).DefaultIfEmpty().Max()).ToList();
            }
            else
            {
                result = listLocation.OrderByDescending(p => p.StockList.Select(q => q.InTime).DefaultIfEmpty().Max()).ToList();
            }
            return result;
        }
    }
}
