/*
 * Declares plain data classes that carry request fields and storage-cell records for the FJ
 * service, and an FJService partial declaration that adds no members. None of the classes holds
 * logic, validation or shared state, so callers fill the properties and nothing checks them. The
 * two classes deriving from BaseRequest also carry its members; the rest stand alone.
 */
using AutoMapper;
using Castle.Core.Logging;
using CSRedis;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using SqlSugar;
using System;
using System.Collections.Generic;
using wms.dataservice.RFDataService;
using wms.dto;
using wms.dto.request;
using wms.dto.request.fj;
using wms.dto.response;
using wms.dto.response.fj;
using wms.sqlsugar;
using wms.sqlsugar.model.fj;
using wms.util;
using wms.util.RfCommon;
using wms.service.IService;


namespace wms.service.Service
{
    public partial class FJService : IFJService
    {
    }

    /// <summary>
    /// Pairs a task number with a warehouse code; TaskId is an int, so it reads 0 when not set.
    /// </summary>
    public class MainlineDiversion
    {
        public int TaskId { get; set; }
        public string WarehouseCode { get; set; }
    }
    public class FjApplyEmptyPalletGroupOutStorageRequest : BaseRequest
    {
        public FJPalletType FJPalletType { get; set; }
        /// <summary>
        /// Tunnel is an int here but a string in FJCreateStockOutWcsTaskRequest, so moving the
        /// value between the two needs a conversion.
        /// </summary>
        public int Tunnel { get; set; }
        public string AddTo { get; set; }
    }

    public class FJCreateStockOutWcsTaskRequest
    {
        /// <summary>
        /// 物料托码
        /// </summary>
        public string ContGrpBarCode { get; set; }
        /// <summary>
        /// Numeric id of the container group, carried beside its barcode; nothing in the class
        /// keeps the two consistent.
        /// </summary>
        public long ContGrpId { get; set; }
        /// <summary>
        /// 库位编码
        /// </summary>
        public string WarehouseCode { get; set; }
        /// <summary>
        /// 取货数量
        /// </summary>
        public decimal Qty { get; set; }
        /// <summary>
        /// 入库设备编码
        /// </summary>
        public string EquCode { get; set; }
        /// <summary>
        /// 任务类型
        /// </summary>
        public FJTaskBusType BusType { get; set; }

        /// <summary>
        /// 入库口楼层
        /// </summary>
        public int Floor { get; set; }

        /// <summary>
        /// 巷道
        /// </summary>
        public string Tunnel { get; set; }


        /// <summary>
        /// 巷道序号
        /// </summary>
        public string CellNo { get; set; }

        /// <summary>
        /// 产线号
        /// </summary>
        public short ProdLine { get; set; }

        /// <summary>
        /// 工位号
        /// </summary>
        public string WorkBench { get; set; }

        /// <summary>
        /// 货物类型(0:配套组焊件及原材料；1:成品)
        /// </summary>
        public int GoodsType { get; set; }

        /// <summary>
        /// 立体库编码
        /// </summary>
        public string Device { get; set; }

        /// <summary>
        /// 物料代码
        /// </summary>
        public string MatCode { get; set; }

        /// <summary>
        /// 入库类型【0：空托盘入库，1、满托入库为空，2：散盘入库任务，3、混盘入库】
        /// </summary>
        public short PalletType { get; set; }

        /// <summary>
        /// 满箱数量
        /// </summary>
        public short FullQty { get; set; }
    }
    /// <summary>
    /// TaskCode is a list that stays null unless a caller assigns it, so readers should not assume
    /// an empty list.
    /// </summary>
    public class FJBingPalletDto : BaseRequest
    {
        /// <summary>
        /// 仓库编码
        /// </summary>
        public string WarehouseCode { get; set; }

        /// <summary>
        /// 托盘码
        /// </summary>
        public string PalletCode { get; set; }

        /// <summary>
        /// 物件
        /// </summary>
        public List<string> TaskCode { get; set; }

        /// <summary>
        /// 任务类型
        /// </summary>
        public FJTaskBusType BusType { get; set; }

        /// <summary>
        /// 物料托码
        /// </summary>
        public string loc { get; set; }
        /// <summary>
        /// 是否异常
        /// </summary>
        public bool IsFail { get; set; }

        /// <summary>
        /// Free-text reason kept beside IsFail; neither property is set from the other, so a caller
        /// must fill both.
        /// </summary>
        public string FailReason { get; set; }
    }


    /// <summary>
    /// Flat record of one storage cell, placed by Row, Col, Layer and Depth; these are ints that
    /// default to 0 when unset.
    /// </summary>
    public class CellInfo
    {
        public long Id { get; set; }
        public string ContGrpBarCode { get; set; }
        public long WarehouseId { get; set; }
        public string WarehouseCode { get; set; }
        public string Code { get; set; }
        public int Row { get; set; }
        public int Col { get; set; }
        public int Layer { get; set; }
        public int Depth { get; set; }
        public string MatCode { get; set; }
        public int SideNum { get; set; }
        public string CLBarCode { get; set; }
        public int XYNo { get; set; }
        /// <summary>
        /// EditTime is a non-nullable DateTime, so an unset value reads as DateTime.MinValue rather
        /// than null.
        /// </summary>
        public DateTime EditTime { get; set; }
    }
}
