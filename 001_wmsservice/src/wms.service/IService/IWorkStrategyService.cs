using System.Collections.Generic;
using wms.service.Service;

namespace wms.service.IService
{
    /// <summary>
    /// 库位策略
    /// </summary>
    public interface IWorkStrategyService
    {
        /// <summary>
        /// 按策略排列库位
        /// </summary>
        List<LocationForStrategyInfo> Filter(List<LocationForStrategyInfo> listLocation);
    }
}
