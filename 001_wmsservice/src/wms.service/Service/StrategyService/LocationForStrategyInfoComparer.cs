/*
 * Orders storage locations for a strategy by one key: the earliest in-time, production time or
 * last in-time among a location's stock, the count of distinct materials, or Id. The date keys
 * sort each location's StockList in place with the stock comparer and read its first entry, so
 * comparing changes those lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace wms.service.Service.StrategyService
{
    public class LocationForStrategyInfoComparer : IComparer<LocationForStrategyInfo>
    {

        /// <summary>
        /// Matched case-sensitively against the switch labels; any other value, null included,
        /// falls back to Id.
        /// </summary>
        private string _fieldName { get; set; }

        public LocationForStrategyInfoComparer(string fieldName)
        {
            _fieldName= fieldName;
        }
        public int Compare(LocationForStrategyInfo x, LocationForStrategyInfo y)
        {
            switch (_fieldName)
            {
                case "InTime":
                    //首先对x和y的list按照入库时间升序排列
                    x.StockList.Sort(new LocationForStrategyInfoStockComparer(_fieldName));
                    y.StockList.Sort(new LocationForStrategyInfoStockComparer(_fieldName));
                    // First() throws on an empty StockList, so every compared location needs at
                    // least one stock entry.
                    var InTimeX = x.StockList.First().InTime;
                    var InTimeY = y.StockList.First().InTime;
                    // Only the date part counts, so stock from the same day at different hours
                    // ties.
                    return InTimeX.Date.CompareTo(InTimeY.Date);

                case "ProductionTime":
                    x.StockList.Sort(new LocationForStrategyInfoStockComparer(_fieldName));
                    y.StockList.Sort(new LocationForStrategyInfoStockComparer(_fieldName));
                    var ProductionTimeX = x.StockList.First().ProductionTime;
                    var ProductionTimeY = y.StockList.First().ProductionTime;
                    return ProductionTimeX.Date.CompareTo(ProductionTimeY.Date);

                case "LastInTime":
                    x.StockList.Sort(new LocationForStrategyInfoStockComparer(_fieldName));
                    y.StockList.Sort(new LocationForStrategyInfoStockComparer(_fieldName));
                    var LastInTimeX = x.StockList.First().LastInTime;
                    var LastInTimeY = y.StockList.First().LastInTime;
                    return LastInTimeX.Date.CompareTo(LastInTimeY.Date);
                case "MixCount":
                    // Duplicate rows of one MaterialId count once.
                    var MixCountX = x.StockList.Select(q => q.MaterialId).Distinct().Count();
                    var MixCountY = y.StockList.Select(q => q.MaterialId).Distinct().Count();
                    // Negated so more materials come first: x with {A, B} and y with {A} gives
                    // 2.CompareTo(1) = 1, flipped to -1, placing x ahead.
                    var mixCompare = MixCountX.CompareTo(MixCountY) * (-1);
                    // On equal counts, the earliest production date decides.
                    if (mixCompare == 0)
                    {
                        x.StockList.Sort(new LocationForStrategyInfoStockComparer("ProductionTime"));
                        y.StockList.Sort(new LocationForStrategyInfoStockComparer("ProductionTime"));
                        var prodTimeForOneX = x.StockList.First().ProductionTime;
                        var prodTimeForOneY = y.StockList.First().ProductionTime;
                        return prodTimeForOneX.Date.CompareTo(prodTimeForOneY.Date);
                    }
                    else
                    {
                        return mixCompare;
                    }
                default: //Id
                    return x.Id.CompareTo(y.Id);

            }
        }
    }
}
