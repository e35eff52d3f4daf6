/*
 * Tests the location strategies built by WorkStrategyFactory, and the two comparers behind their
 * ordering. Stock and Location build LocationForStrategyInfo values from date strings. Order runs
 * three fixed locations through the strategy picked by a code and an isContainer flag, and returns
 * the resulting Id order. The remaining tests call LocationForStrategyInfoComparer and
 * LocationForStrategyInfoStockComparer directly to pin down how dates, mixed materials and unknown
 * field names compare.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using wms.dto.response.hj;
using wms.service.Service;
using wms.service.Service.StrategyService;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// 库位策略：WorkStrategyFactory 和比较器
    /// </summary>
    public class StrategyTests
    {
        /// <summary>
        /// detailId defaults to 0 and only matters where rows are sorted by the stock comparer.
        /// </summary>
        private static LocationForStrategyInfoStock Stock(long materialId, string inTime, string productionTime, string lastInTime, long detailId = 0) => new LocationForStrategyInfoStock
        {
            MaterialId = materialId,
            InTime = DateTime.Parse(inTime),
            ProductionTime = DateTime.Parse(productionTime),
            LastInTime = DateTime.Parse(lastInTime),
            GroupStockDetailId = detailId
        };

        private static LocationForStrategyInfo Location(long id, int sort, params LocationForStrategyInfoStock[] stocks) => new LocationForStrategyInfo { Id = id, Sort = sort, StockList = stocks.ToList() };

        /// <summary>
        /// 库位 3、1、2：各策略排列后的 Id 顺序
        /// </summary>
        private static long[] Order(string code, bool isContainer)
        {
            // Given in Id order 3, 1, 2 with Sort 2, 3, 1. Location 2 holds materials 10 and 11,
            // location 1 holds 10, and location 3 holds 12. Ascending LastInTime ranks them 1, 2,
            // 3.
            var locations = new List<LocationForStrategyInfo>
            {
                Location(3, 2, Stock(12, "2026-04-01", "2026-01-01", "2026-03-10")),
                Location(1, 3, Stock(10, "2026-03-01", "2026-01-05", "2026-03-02")),
                Location(2, 1, Stock(10, "2026-02-01", "2026-01-20", "2026-03-05"), Stock(11, "2026-02-10", "2026-01-25", "2026-03-06")),
            };
            var strategy = WorkStrategyFactory.CreateStrategyService(new BaseStrategyDto { Code = code, SameEffectDays = 3, MaterialCode = "M10" }, isContainer);
            return strategy.Filter(locations).Select(l => l.Id).ToArray();
        }

        [Fact]
        public void FactoryCreatesEachStrategyThatOrdersTheLocations()
        {
            // FIFO with the flag gives 1, 2, 3, the ascending LastInTime order, and FILO with the
            // flag gives the reverse. ColumnToLayerIncrease gives ascending Sort, 2, 3, 1, and so
            // does MixFirst without the flag. Every other case expects 3, 1, 2, the order the list
            // was given in.
            Assert.Equal(new long[] { 3, 1, 2 }, Order("FIFO", false));
            Assert.Equal(new long[] { 1, 2, 3 }, Order("FIFO", true));
            Assert.Equal(new long[] { 3, 1, 2 }, Order("FILO", false));
            Assert.Equal(new long[] { 3, 2, 1 }, Order("FILO", true));
            Assert.Equal(new long[] { 3, 1, 2 }, Order("StockInSameMaterialStrategy", false));
            Assert.Equal(new long[] { 2, 3, 1 }, Order("ColumnToLayerIncrease", false));
            Assert.Equal(new long[] { 2, 3, 1 }, Order("MixFirst", false));
            Assert.Equal(new long[] { 3, 1, 2 }, Order("MixFirst", true));
            // An unknown code such as LIFO gives null rather than a default strategy, so callers
            // must check the result before use.
            Assert.Null(WorkStrategyFactory.CreateStrategyService(new BaseStrategyDto { Code = "LIFO" }, false));
        }

        [Fact]
        public void EmptyOrMissingListIsGivenBackAsItIs()
        {
            var empty = new List<LocationForStrategyInfo>();

            // An empty list comes back as the same instance, and a null list comes back as null
            // instead of throwing.
            Assert.Same(empty, WorkStrategyFactory.CreateStrategyService(new BaseStrategyDto { Code = "FIFO" }, false).Filter(empty));
            Assert.Null(WorkStrategyFactory.CreateStrategyService(new BaseStrategyDto { Code = "ColumnToLayerIncrease" }, false).Filter(null));
        }

        [Fact]
        public void DateFieldsCompareTheEarliestStockOfEachLocationByDay()
        {
            // x's rows are not in InTime order. Its earliest InTime, 18:00, falls on the same day
            // as y's 07:00 row, so the two compare equal because only the day counts.
            var x = Location(1, 0, Stock(1, "2026-05-09", "2026-01-03", "2026-06-02 23:00"), Stock(1, "2026-05-01 18:00", "2026-01-09", "2026-06-08"));
            var y = Location(2, 0, Stock(1, "2026-05-01 07:00", "2026-01-02", "2026-06-02 01:00"));

            Assert.Equal(0, new LocationForStrategyInfoComparer("InTime").Compare(x, y));
            // Compare has reordered x's StockList in place so that its earliest InTime row comes
            // first; the comparer changes the list it reads.
            Assert.Equal(DateTime.Parse("2026-05-01 18:00"), x.StockList.First().InTime);
            // x's earliest ProductionTime is one day after y's, so x compares greater.
            Assert.True(new LocationForStrategyInfoComparer("ProductionTime").Compare(x, y) > 0);
            // The earliest LastInTime values are 23:00 and 01:00 on the same day, so they compare
            // equal.
            Assert.Equal(0, new LocationForStrategyInfoComparer("LastInTime").Compare(x, y));
        }

        [Fact]
        public void MixCountPutsMoreMaterialsFirstAndTiesOnProductionTime()
        {
            // olderSingle holds material 3 twice, which counts as one material, while mixed holds
            // two.
            var mixed = Location(1, 0, Stock(1, "2026-05-01", "2026-02-01", "2026-05-01"), Stock(2, "2026-05-01", "2026-02-01", "2026-05-01"));
            var olderSingle = Location(2, 0, Stock(3, "2026-05-01", "2026-01-01", "2026-05-01"), Stock(3, "2026-05-01", "2026-03-01", "2026-05-01"));
            var newerSingle = Location(3, 0, Stock(4, "2026-05-01", "2026-01-15", "2026-05-01"));
            var comparer = new LocationForStrategyInfoComparer("MixCount");

            // More distinct materials come first even though mixed's ProductionTime is later.
            Assert.True(comparer.Compare(mixed, olderSingle) < 0);
            // Both hold one material, so the tie goes to the earliest ProductionTime.
            // olderSingle's first row is two weeks before newerSingle's only row, even though its
            // other row is later.
            Assert.True(comparer.Compare(olderSingle, newerSingle) < 0);
            Assert.True(comparer.Compare(newerSingle, olderSingle) > 0);
        }

        [Fact]
        public void UnknownFieldComparesIds()
        {
            // An unrecognized field name falls back to Id, so 5 sorts before 7.
            Assert.True(new LocationForStrategyInfoComparer("Weight").Compare(Location(5, 0), Location(7, 0)) < 0);
            var stocks = new List<LocationForStrategyInfoStock> { Stock(1, "2026-01-01", "2026-01-01", "2026-01-01", 9), Stock(1, "2026-01-01", "2026-01-01", "2026-01-01", 4) };
            // With "Id", the stock comparer orders rows by GroupStockDetailId, putting 4 before 9.
            stocks.Sort(new LocationForStrategyInfoStockComparer("Id"));
            Assert.Equal(new long[] { 4, 9 }, stocks.Select(s => s.GroupStockDetailId));
        }
    }
}
