using wms.dto.response.hj;
using wms.service.IService;

namespace wms.service.Service
{
    /// <summary>
    /// Builds the strategy named by the DTO's Code. The match is an exact, case-sensitive
    /// comparison against "FIFO", "FILO", "StockInSameMaterialStrategy", "ColumnToLayerIncrease"
    /// and "MixFirst". FIFO and FILO get SameEffectDays. StockInSameMaterialStrategy gets
    /// MaterialCode. ColumnToLayerIncrease takes no DTO data. isContainer is passed on to every
    /// strategy except ColumnToLayerIncrease. Each call returns a new instance.
    /// </summary>
    public static class WorkStrategyFactory
    {
        private static IWorkStrategyService CreateFIFOStrategyService(int days, bool isContainer)
        {
            return new FIFOStrategyService(days, isContainer);
        }

        private static IWorkStrategyService CreateFILOStrategyService(int days, bool isContainer)
        {
            return new FILOStrategyService(days, isContainer);
        }

        private static IWorkStrategyService CreateStockInSameMaterialStrategyService(string materialCode, bool isContainer)
        {
            return new StockInSameMaterialStrategyService(materialCode, isContainer);
        }

        private static IWorkStrategyService CreateColumnToLayerIncreaseService()
        {
            return new ColumnToLayerIncreaseService();
        }

        private static IWorkStrategyService CreateMixFirstStrategyService(bool isContainer)
        {
            return new MixFOStrategyService(isContainer);
        }

        /// <summary>
        /// A null DTO throws when Code is read.
        /// </summary>
        public static IWorkStrategyService CreateStrategyService(BaseStrategyDto baseStrategyDto, bool isContainer)
        {
            if (baseStrategyDto.Code == "FIFO")
            {
                return CreateFIFOStrategyService(baseStrategyDto.SameEffectDays, isContainer);
            }
            else if (baseStrategyDto.Code == "FILO")
            {
                return CreateFILOStrategyService(baseStrategyDto.SameEffectDays, isContainer);
            }
            else if (baseStrategyDto.Code == "StockInSameMaterialStrategy")
            {
                return CreateStockInSameMaterialStrategyService(baseStrategyDto.MaterialCode, isContainer);
            }
            else if (baseStrategyDto.Code == "ColumnToLayerIncrease")
            {
                return CreateColumnToLayerIncreaseService();
            }
            else if (baseStrategyDto.Code == "MixFirst")
            {
                return CreateMixFirstStrategyService(isContainer);
            }
            // Any other code, including null, yields null, so callers must check the result before
            // calling Filter.
            return null;
        }
    }
}
