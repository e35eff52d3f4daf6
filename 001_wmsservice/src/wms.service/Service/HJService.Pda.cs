/*
 * Handles manual outbound of stored locations, unbinding a container from an equipment location, a
 * paged lookup of document details, and manual container grouping from RFID codes. ManualTask and
 * PdaGroupStock check each input code against the repositories in order. At the first failing
 * check they stop and return an SRes with a status code, serialized as camel-case JSON. Each code
 * that passes is written in its own transaction on the shared _db client. Unbounding and
 * GetDocumentDetailListByDocsNo return typed SRes objects instead of strings.
 * GetDocumentDetailListByDocsNo hands the query to _iHJDataService and only computes the paging
 * fields itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using wms.dto.request.hj.dto;
using wms.util;
using wms.dto.response;
using wms.dataservice;
using wms.util.Ext;
using wms.util.Check;
using wms.dto;
using wms.service.IService;
using wms.sqlsugar;
using wms.sqlsugar.model.hj;
using SqlSugar;
using Newtonsoft.Json;
using AutoMapper;
using WCS.Entity.hj;
using wms.sqlsugar.model;
using wms.dataservice.IDataSetvice;
using Microsoft.Extensions.Logging;
using wms.dto.request;

namespace wms.service.Service
{
    public partial class HJService : IHJService
    {
        /// <summary>
        /// 手动出库
        /// </summary>
        /// <returns></returns>
        public string ManualTask(ManualTaskRequest request)
        {
            SRes res = new SRes();
            // An empty location list is rejected before any database work, using the 货位 status
            // code and message.
            if (!request.Location.Any())
            {
                res.ResCode = ResponseStatusCodeEnum.货位.GetHashCode();
                res.ResMsg = "货位" + ResponseStatusCodeEnum.货位.GetDescription();
                return res.ToCamelCaseString();
            }
            try
            {
                // Each location is checked and written in its own transaction. When a later
                // location fails a check or throws, the tasks already committed for earlier
                // locations stay in place.
                foreach (var item in request.Location)
                {
                    var location = _basewarecellrepository.GetSingle(p => p.Code == item);
                    if (location is null)
                    {
                        res.ResCode = ResponseStatusCodeEnum.货位不存在.GetHashCode();
                        res.ResMsg = item + ResponseStatusCodeEnum.货位不存在.GetDescription();
                        return res.ToCamelCaseString();
                    }
                    // Only locations in state 已使用 can be sent out. The enum is compared through
                    // GetHashCode, which for an enum yields its underlying integer value.
                    if (location.StateNum != LocationState.已使用.GetHashCode())
                    {
                        res.ResCode = ResponseStatusCodeEnum.货位状态不可操作.GetHashCode();
                        res.ResMsg = item + ResponseStatusCodeEnum.货位状态不可操作.GetDescription() + "货位状态不满足出库条件";
                        return res.ToCamelCaseString();
                    }
                    // A location whose IsStop equals 1 is refused even when it is occupied.
                    if (location.IsStop == 1)
                    {
                        res.ResCode = ResponseStatusCodeEnum.货位状态不可操作.GetHashCode();
                        res.ResMsg = ResponseStatusCodeEnum.货位状态不可操作.GetDescription() + item + "被禁用";
                        return res.ToCamelCaseString();
                    }
                    // The stock row is matched by the location's container group barcode and must
                    // already be in 已入库. A location whose container has no such row ends the whole
                    // request with 无库存.
                    var stock = _billInvnowrepository.GetSingle(p => p.ContGrpBarCode == location.ContGrpBarCode && p.InvStateCode == InvState.已入库.ToString());
                    if (stock is null)
                    {
                        res.ResCode = ResponseStatusCodeEnum.无库存.GetHashCode();
                        res.ResMsg = ResponseStatusCodeEnum.无库存.GetDescription();
                        return res.ToCamelCaseString();
                    }
                    if (stock.InvStateCode != InvState.已入库.ToString())
                    {
                        res.ResCode = ResponseStatusCodeEnum.货位状态不可操作.GetHashCode();
                        res.ResMsg = item + "组盘状态不是已入库";
                        return res.ToCamelCaseString();
                    }
                    // The tunnel number selects the station code: tunnel 3 gives "1026", 2 gives
                    // "1024" and 1 gives "1022". The same code is used as SrmStation, WorkBench
                    // and AddrTo of the task. Any other tunnel value ends the request with 该设备不存在.
                    var stationcode = "";
                    if (location.Tunnel == 3)
                    {
                        stationcode = "1026";
                    }
                    else if (location.Tunnel == 2)
                    {
                        stationcode = "1024";
                    }
                    else if (location.Tunnel == 1)
                    {
                        stationcode = "1022";
                    }
                    else
                    {
                        res.ResCode = ResponseStatusCodeEnum.该设备不存在.GetHashCode();
                        res.ResMsg = ResponseStatusCodeEnum.该设备不存在.GetDescription();
                        return res.ToCamelCaseString();
                    }
                    // The new outbound task starts from the location code and targets device "SRM"
                    // plus the tunnel number, so tunnel 2 gives "SRM2". It carries the container
                    // barcode, length and material code of the stock row and is marked as manual
                    // outbound.
                    var wcstask = new WCS_TaskInfo()
                    {
                        Status = TaskStatus.新建,
                        Type = TaskType.出库,
                        Priority = 0,
                        Device = "SRM" + location.Tunnel,
                        SrmStation = stationcode,
                        AddrFrom = item,
                        BarCode = stock.ContGrpBarCode,
                        StartTime = DateTime.Now,
                        AddTime = DateTime.Now,
                        EditTime = DateTime.Now,
                        AddWho = "wms",
                        WarehouseCode = location.WarehouseCode,
                        Enabled = true,
                        WorkBench = stationcode,
                        AddrTo = stationcode,
                        Floor = 2,
                        Tunnel = location.Tunnel.ToString(),
                        PalletType = 1,
                        Length = stock.LengthQty,
                        MaterialCode = stock.MatCode,
                        OutType = OutTypeEnum.人工出库,
                        BusType = wms.util.Ext.EnumExt.GetDescription(TaskBusType.人工出库)
                    };
                    // The task insert, its history copy, its detail row, the location and stock
                    // state changes and the flow record all commit together for this one location.
                    _db.BeginTran();
                    //添加任务
                    var wcsinfo = _taskrepository.InsertReturnEntity(wcstask);

                    // The history record is mapped from the entity returned by the insert, so it
                    // carries the ID assigned on insert. The detail row uses that same ID as its
                    // ParentTaskCode.
                    var wcsinfoold = _mapper.Map<WCS_TaskOld>(wcsinfo);
                    //转历史
                    _wcstaskoldrepository.InsertableSplitTable(wcsinfoold);
                    var taskdetail = new WCS_TaskDtl() { ID = Guid.NewGuid(), CurPoint = item, AddTime = DateTime.Now, AddWho = "wms", Enabled = true, ParentTaskCode = wcsinfo.ID, Desc = wcsinfo.OutType.ToString() };
                    _taskdetailrepository.InsertableSplitTable(taskdetail);
                    // The location moves to 出库 and the stock to 手动锁定. This keeps both of them from
                    // passing the 已使用 and 已入库 checks of another manual outbound.
                    _basewarecellrepository.UpdateSetColumnsTrue(p => new BaseWarecell() { StateNum = LocationState.出库.GetHashCode(), EditTime = DateTime.Now }, p => p.Code == item);
                    _billInvnowrepository.UpdateSetColumnsTrue(p => new BillInvnow() { InvStateCode = InvState.手动锁定.ToString(), EditTime = DateTime.Now }, p => p.ContGrpBarCode == stock.ContGrpBarCode);

                    // The flow row is mapped from the stock row as it was read before the update.
                    // It gets a fresh Id, and the new 手动锁定 state is set on it by hand.
                    var flow = _mapper.Map<BillInvflow>(stock);
                    flow.Id = IdFactory.NewId();
                    flow.InvStateCode = InvState.手动锁定.ToString();
                    flow.EditTime = DateTime.Now;
                    //添加到流水表
                    _billInvflow.Insert(flow);
                    _db.CommitTran();
                }
                // Once every location is done, res is returned as constructed, with no code or
                // message set in this method.
                return res.ToCamelCaseString();
            }
            catch (Exception EX)
            {
                // The rollback covers only the transaction opened for the location being
                // processed. The exception message is logged at information level and the caller
                // receives 系统异常.
                _db.RollbackTran();
                _logger.LogInformation("手动出库异常：" + EX.Message);
                res.ResCode = ResponseStatusCodeEnum.系统异常.GetHashCode();
                res.ResMsg = ResponseStatusCodeEnum.系统异常.GetDescription();
                return res.ToCamelCaseString();
            }
        }

        /// <summary>
        /// 解绑
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public SRes<int> Unbounding(UnboundRequest request)
        {
            // ResCode starts at 500 and is replaced only by an early-exit code or by 成功. So an
            // existing location with no stock returns 500 together with the 无库存 message.
            var res = new SRes<int>() { ResCode = 500 };
            // Any bill task that starts at this equipment and whose state is at or below 等待执行
            // blocks the unbinding.
            var task = _billTaskrepository.GetList(p => p.StartPoint == request.Equip && p.TaskState <= TaskStatus.等待执行.GetHashCode());
            if (task.Any())
            {
                res.ResCode = ResponseStatusCodeEnum.货位有执行任务.GetHashCode();
                res.ResMsg = ResponseStatusCodeEnum.货位有执行任务.GetDescription();
                return res;
            }
            // The equipment code must exist as a location before anything is cleared.
            var instruction = _baseWareLocationrepository.GetSingle(p => p.Code == request.Equip);
            if (instruction is null)
            {
                res.ResCode = ResponseStatusCodeEnum.该设备不存在.GetHashCode();
                res.ResMsg = ResponseStatusCodeEnum.该设备不存在.GetDescription();
                return res;
            }
            // The values returned for the equipment are matched against HWBarCode in the container
            // table when the containers are updated.
            var stockinfo = _iHJDataService.GetStockByEquip(request.Equip);
            if (stockinfo.Any())
            {
                // Clears the location's container link by setting the ID to 0 and the barcode to
                // empty. Every matched container is then marked 无库存. These two updates are not
                // wrapped in _db.BeginTran.
                _baseWareLocationrepository.UpdateSetColumnsTrue(p => new hjBaseWareLocation { ContGrpID = 0, ContGrpBarCode = "", EditTime = DateTime.Now }, p => request.Equip == p.Code);
                _billGroupStockrepository.UpdateSetColumnsTrue(p => new hjBillContainer { ExecState = InvState.无库存.GetHashCode(), EditTime = DateTime.Now }, p => stockinfo.Contains(p.HWBarCode));
                res.ResCode = ResponseStatusCodeEnum.成功.GetHashCode();
            }
            else
            {
                res.ResMsg = ResponseStatusCodeEnum.无库存.GetDescription();
            }
            return res;
        }

        /// <summary>
        /// 根据订单查询明细
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public SRes<DocumentsdetailList> GetDocumentDetailListByDocsNo(DocumentsRequest request)
        {
            SRes<DocumentsdetailList> res = new SRes<DocumentsdetailList>()
            {
                ResDataList = new List<DocumentsdetailList>(),
            };
            // The data service returns a tuple of the page rows and the total row count.
            var result = _iHJDataService.GetDocumentDetailListByDocsNo(request);
            res.ResDataList = result.Item1;
            res.ToCount = result.Item2;
            res.PageIndex = request.PageIndex;
            res.PageSize = request.PageSize;
            // The page count rounds up: 45 rows with a PageSize of 20 gives ceiling(2.25) = 3. A
            // PageSize of 0 makes the decimal division throw DivideByZeroException.
            res.PageNumber = Math.Ceiling((decimal)res.ToCount / (decimal)res.PageSize);
            return res;
        }

        /// <summary>
        /// 根据物料获取型号信息
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public SRes<MaterInfo> MaterInfoByRfid(PdaRfidRequest request)
        {
            SRes<MaterInfo> res = new SRes<MaterInfo>()
            {
                ResDataList = new List<MaterInfo>(),
            };
            return res;
        }

        /// <summary>
        /// 组盘
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public string PdaGroupStock(PdaRfidRequest request)
        {
            SRes res = new SRes();
            // An empty RFID list is rejected with the 货位 code and a message prefixed with "RFID".
            if (!request.RFIDBarCode.Any())
            {
                res.ResCode = ResponseStatusCodeEnum.货位.GetHashCode();
                res.ResMsg = "RFID" + ResponseStatusCodeEnum.货位.GetDescription();
                return res.ToCamelCaseString();
            }
            // Codes are processed in order and the first failing check returns at once. Codes
            // already grouped earlier in the loop stay committed.
            foreach (var item in request.RFIDBarCode)
            {
                var bar = _baseContinfo.GetSingle(p => p.ContBarCode == item);
                if (bar is null)
                {
                    // A container barcode that is not yet known is first synchronized through
                    // InsertContInfo. A false result stops the request. Otherwise the container is
                    // read again so that the newly inserted row is used.
                    var isSync = InsertContInfo(item);
                    if (isSync == false)
                    {
                        res.ResCode = ResponseStatusCodeEnum.货位状态不可操作.GetHashCode();
                        res.ResMsg = "同步" + ResponseStatusCodeEnum.货位状态不可操作.GetDescription();
                        return res.ToCamelCaseString();
                    }
                }
                bar = _baseContinfo.GetSingle(p => p.ContBarCode == item);
                var warehouse = _basewarehouserepository.GetSingle(p => p.Id == bar!.WarehouseId);
                if (warehouse is null)
                {
                    res.ResCode = ResponseStatusCodeEnum.仓库不存在.GetHashCode();
                    res.ResMsg = ResponseStatusCodeEnum.仓库不存在.GetDescription();
                    return res.ToCamelCaseString();
                }
                string mat = string.Empty;
                // The segment after the first 'W' picks the empty-spool material. For example,
                // "ABCW812" yields "812", which starts with 8 and selects "01HJW800Empty"; any
                // other segment selects "01HJW500Empty". A code with no 'W' fails as 物料不存在.
                string[] array = item.Split('W');
                if (array.Length < 2)
                {
                    res.ResCode = ResponseStatusCodeEnum.物料不存在.GetHashCode();
                    res.ResMsg = item + ResponseStatusCodeEnum.物料不存在.GetDescription();
                    return res.ToCamelCaseString();
                }
                if (array[1].StartsWith("8"))
                {
                    mat = "01HJW800Empty";
                }
                else
                {
                    mat = "01HJW500Empty";
                }
                var matcode = _basematerrepository.GetSingle(p => p.Code == mat);
                if (matcode is null)
                {
                    res.ResCode = ResponseStatusCodeEnum.物料不存在.GetHashCode();
                    res.ResMsg = item + ResponseStatusCodeEnum.物料不存在.GetDescription();
                    return res.ToCamelCaseString();
                }
                // A container that already has a stock row, or that has any task with its barcode,
                // cannot be grouped again.
                var stockinfo = _billInvnowrepository.GetSingle(p => p.ContGrpBarCode == bar.ContBarCode);
                if (stockinfo is not null)
                {
                    res.ResCode = ResponseStatusCodeEnum.已有订单信息.GetHashCode();
                    res.ResMsg = item + ResponseStatusCodeEnum.已有订单信息.GetDescription();
                    return res.ToCamelCaseString();
                }
                var task = _taskrepository.GetSingle(p => p.BarCode == bar.ContBarCode);
                if (task is not null)
                {
                    res.ResCode = ResponseStatusCodeEnum.该条码存在任务请核实.GetHashCode();
                    res.ResMsg = item + ResponseStatusCodeEnum.该条码存在任务请核实.GetDescription();
                    return res.ToCamelCaseString();
                }
                try
                {
                    // The new stock row is in state 已组盘 and unlocked. The RFID code serves as its
                    // container group, box, inventory and HW barcode, and its quantities come from
                    // the container record. Because TareWQty is assigned a second time later, it
                    // ends as 158.
                    var data = new BillInvnow();
                    data.ContGrpId = GetId();
                    data.ContGrpBarCode = item;
                    data.BoxBarCode = item;
                    data.InvStateCode = InvState.已组盘.ToString();
                    data.InvBarCode = item;
                    data.ExecStateCode = InvLockState.无锁.ToString();
                    data.InDocsNo = "";
                    data.InDocsRowNo = "";
                    data.WarehouseId = bar.WarehouseId;
                    data.MatId = matcode.Id;
                    data.MatCode = matcode.Code;
                    data.TolWQty = bar.WidthQty;
                    data.NetWQty = bar.LengthQty;
                    data.TareWQty = bar.WeightQty;
                    data.LengthQty = bar.LengthQty;
                    data.RFIDBarCode = item;
                    data.HWTypeCode = matcode.SpoolType;
                    data.SolderQty = bar.HighQty;
                    data.ExecDocsNo = "";
                    data.ExecDocsRowNo = "";
                    data.ExecDocsTypeCode = "";
                    data.HWBarCode = item;
                    data.InvInOut = 1;
                    data.ExecWho = "人工组盘";
                    data.MatName = matcode.Name;
                    data.ContGrpType = 2;
                    data.Size = 1;
                    data.TareWQty = 158;
                    // The flow row is written only when the stock insert reports success, and it
                    // commits together with that insert.
                    _db.BeginTran();
                    if (_billInvnowrepository.Insert(data))
                    {
                        //添加到流水表
                        _billInvflow.Insert(_mapper.Map<BillInvflow>(data));
                    }
                    _db.CommitTran();
                }
                catch (Exception EX)
                {
                    // On failure only this code's transaction rolls back, and the response message
                    // names the code that failed.
                    _db.RollbackTran();
                    _logger.LogInformation("组盘异常：" + item + EX.Message);
                    res.ResCode = ResponseStatusCodeEnum.系统异常.GetHashCode();
                    res.ResMsg = item + ResponseStatusCodeEnum.系统异常.GetDescription();
                    return res.ToCamelCaseString();
                }
            }
            return res.ToCamelCaseString();
        }

    }
}
