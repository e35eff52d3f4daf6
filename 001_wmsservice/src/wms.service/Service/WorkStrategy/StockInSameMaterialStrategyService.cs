/*
 * Returns a new list in the incoming order in both container and non-container mode. The stored
 * material code does not change the ordering.
 */
using System.Collections.Generic;
using System.Linq;
using wms.service.IService;

namespace wms.service.Service
{
    /// <summary>
    /// Both constructor arguments are stored. Filter reads only _isContainer, and both of its
    /// branches produce the same result.
    /// </summary>
    public class StockInSameMaterialStrategyService : IWorkStrategyService
    {
        private string _materialCode { get; set; }

        private bool _isContainer { get; set; }

        private StockInSameMaterialStrategyService()
        {
        }

        public StockInSameMaterialStrategyService(string materialCode, bool isContainer)
        {
            _isContainer = isContainer;
            _materialCode = materialCode;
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
                result = listLocation.ToList();
            }
            else
            {
                result = listLocation.ToList();
            }
            return result;
        }
    }
}
