/*
 * These are the data shapes the work strategies sort. LocationForStrategyInfo is a warehouse
 * location with the stock rows it holds. LocationForStrategyInfoStock is one such row.
 * LocationForStrategyInfoTemp holds a location's columns and one stock row's columns flat in a
 * single object. Every IWorkStrategyService takes and returns lists of LocationForStrategyInfo, so
 * strategies can be chained over the same list.
 */
using System;
using System.Collections.Generic;
using wms.sqlsugar.model.hj;

namespace wms.service.Service
{
    public class LocationForStrategyInfo : hjBaseWareLocation
    {
        /// <summary>
        /// FILOStrategyService reads LastInTime or InTime from this list, so the list must not be
        /// null there. An empty list makes the location rank last in that ordering.
        /// </summary>
        public List<LocationForStrategyInfoStock> StockList { get; set; }

        public long WarehouseId { get; set; }

        public string WarehouseCode { get; set; }

        public string ZoneCode { get; set; }

        /// <summary>
        /// Defaults to 0 when not set.
        /// </summary>
        public int IsFirstBake { get; set; } = 0;
    }

    /// <summary>
    /// One stock detail stored at a location. Identifiers link it to its container group, barcode,
    /// material, document detail and inventory detail.
    /// </summary>
    public class LocationForStrategyInfoStock
    {
        public long GroupStockId { get; set; }

        public string ContainerCode { get; set; }

        public string GroupStockState { get; set; }

        public string GroupStockType { get; set; }

        /// <summary>
        /// Sort key for FILO when working by container; FIFO passes this property name to the
        /// comparer in the same case.
        /// </summary>
        public DateTime LastInTime { get; set; }

        public DateTime LastOutTime { get; set; }

        public DateTime LastCheckTime { get; set; }

        public int KeepTime { get; set; }

        public long GroupStockDetailId { get; set; }

        public long BarCodeId { get; set; }

        public string Barcode { get; set; }

        public decimal Quantity { get; set; }

        public decimal Weight { get; set; }

        public string Position { get; set; }

        public long MaterialId { get; set; }

        public string BoxCode { get; set; }

        public string Grade { get; set; }

        public string Batch { get; set; }

        public string MaterialState { get; set; }

        public string MaterialCode { get; set; }

        public long WarehouseDocumentDetailId { get; set; }

        public long InventoryDetailId { get; set; }

        /// <summary>
        /// Sort key for FILO when not working by container. FIFO uses ProductionTime instead.
        /// </summary>
        public DateTime InTime { get; set; }

        public DateTime ProductionTime { get; set; }
    }

    /// <summary>
    /// Has the location columns plus the stock columns of LocationForStrategyInfoStock side by
    /// side, so one instance carries one location with at most one stock row. It also adds
    /// CoolDownHours, LocationStatus, TunnelConf and EquipState.
    /// </summary>
    public class LocationForStrategyInfoTemp
    {
        public long Id { get; set; }

        public string Name { get; set; }

        public string Code { get; set; }

        public long ZoneId { get; set; }

        public string ZoneCode { get; set; }

        public long WarehouseId { get; set; }

        public string WarehouseCode { get; set; }

        public string LocationLock { get; set; }

        public int Sort { get; set; }

        public string ShelfCode { get; set; }

        public string Tunnel { get; set; }

        public decimal MaxWeight { get; set; }

        public long EquipmentId { get; set; }

        public string Fork { get; set; }

        public string Depth { get; set; }

        public string LogicLayer { get; set; }

        public string LogicCol { get; set; }

        public string LogicRow { get; set; }

        public string PhysicalCol { get; set; }

        public string PhysicalLayer { get; set; }

        public string PhysicalRow { get; set; }

        public string Size { get; set; }

        public string LocationType { get; set; }

        public string LocationState { get; set; }

        public long GroupStockId { get; set; }

        public string ContainerCode { get; set; }

        public string GroupStockState { get; set; }

        public string GroupStockType { get; set; }

        public DateTime LastInTime { get; set; }

        public DateTime LastOutTime { get; set; }

        public DateTime LastCheckTime { get; set; }

        public int KeepTime { get; set; }

        public long GroupStockDetailId { get; set; }

        public long BarCodeId { get; set; }

        public string Barcode { get; set; }

        public decimal Quantity { get; set; }

        public decimal Weight { get; set; }

        public string Position { get; set; }

        public long MaterialId { get; set; }

        public string BoxCode { get; set; }

        public string Grade { get; set; }

        public string Batch { get; set; }

        public string MaterialState { get; set; }

        public string MaterialCode { get; set; }

        public long WarehouseDocumentDetailId { get; set; }

        public long InventoryDetailId { get; set; }

        public DateTime InTime { get; set; }

        public decimal CoolDownHours { get; set; }

        public DateTime ProductionTime { get; set; }

        public int LocationStatus { get; set; }

        public string TunnelConf { get; set; }

        public string EquipState { get; set; }
    }
}
