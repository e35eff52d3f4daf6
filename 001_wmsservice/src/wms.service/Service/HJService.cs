/*
 * Validates scan reports from the warehouse control system and writes the reported weights into
 * stock and container records. It creates inbound and outbound WCS tasks, turns barcode init
 * records into current stock rows, and counts empty containers per tunnel. Each method builds an
 * SRes result and returns early with a status code and message when a check fails; otherwise the
 * result keeps the defaults SRes starts with. The methods share no state of their own, only the
 * injected repositories, mapper, database client and logger. Task creation inserts the main task
 * first because its returned ID links the history row and the detail row.
 */
using AutoMapper;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using WCS.Entity;
using WCS.Entity.hj;
using wms.dataservice.IDataRepositoryTask;
using wms.dto;
using wms.dto.request;
using wms.dto.request.hj;
using wms.dto.response;
using wms.dto.response.hj;
using wms.dto.vo;
using wms.service.IService;
using wms.service.IService.hj;
using wms.sqlsugar;
using wms.sqlsugar.model;
using wms.sqlsugar.model.hj;
using wms.util;
using wms.util.Check;
using wms.util.Code;
using wms.util.Ext;
using wms.util.Model;

namespace wms.service.Service
{
    public partial class HJService : IHJService
    {

        public SRes WcsUploadInfo(WcsUploadInfoRequest reqDto)
        {
            // The result is returned untouched when the task is outside "hjhouse" or when neither
            // the request nor the task supplies a barcode, so those calls write nothing.
            SRes res = new SRes();
            //添加逻辑，扫码后查询任务信息表，任务单实际使用的RFID必须和绑定的一致
            //查询任务信息
            var task =_taskrepository.GetSingle(p=>p.ID== reqDto.TaskCode);
            // An unknown task code stops processing before any barcode or weight is examined.
            if(task == null)
            {
                res.ResCode = ResponseStatusCodeEnum.ProdLineTaskInfoLessException.GetHashCode();
                res.ResMsg = ResponseStatusCodeEnum.ProdLineTaskInfoLessException.GetDescription();
                return res;
            }
            string bar = "";
            // Only tasks in the "hjhouse" warehouse are checked and weighed; tasks in any other
            // warehouse fall straight through to the final return.
            if (task.WarehouseCode == "hjhouse")
            {
                bar = reqDto.RFID;
                if (!string.IsNullOrEmpty(bar))
                {
                    // A scanned RFID must equal the barcode bound to the task; if they differ,
                    // nothing is written.
                    if (task.BarCode != bar)
                    {
                        // The mismatch is reported with code 0 and a message that names both the
                        // scanned RFID and the task's RFID.
                        res.ResCode = 0;
                        res.ResMsg = reqDto.RFID + "与任务表RFID（" + task.BarCode + "）不一致";
                        return res;
                    }
                }
                else
                {
                     // When the scan carries no RFID, the task's own barcode is used, so the
                     // weight can still be recorded.
                     bar = task.BarCode;
                }
                if (!string.IsNullOrEmpty(bar))
                {
                    // The stock row is found by container-group barcode and must still be in the
                    // BuildUp state; a missing row or any other state rejects the upload.
                    var stock = _billInvnowrepository.GetSingle(p => p.ContGrpBarCode == bar);
                    if (stock == null|| stock.InvStateCode != InvState.BuildUp.ToString())
                    {
                        res.ResCode = ResponseStatusCodeEnum.InStockTypeEerror.GetHashCode();
                        res.ResMsg = reqDto.RFID + "该RFID号不是组盘状态，请检查RFID号是否重复";
                        return res;
                    }
                    // Both weights stay 0 in several cases: a zero weight, a container type that
                    // is neither empty nor material, or a material pallet with no container
                    // record.
                    decimal netwqty = 0;
                    decimal tarewqty = 0;
                    //空盘不考虑净重
                    if (stock.ContGrpType == ContGrpType.Empty.GetHashCode() && reqDto.Weight>0)
                    {
                        // For an empty pallet the whole reading is tare, so it is saved on the
                        // container record, where later material weighings look it up.
                        _baseContinfo.UpdateModelColumns(p => new BaseContinfo()
                        {
                            WeightQty = reqDto.Weight,
                            Memo=reqDto.RFID,
                            EditTime=DateTime.Now
                        }, p => p.ContBarCode == bar);
                        tarewqty = reqDto.Weight;
                    }else //实盘镁锭
                    {
                        if (stock.ContGrpType == ContGrpType.Material.GetHashCode() && reqDto.Weight > 0)
                        {
                            var baseCont = _baseContinfo.GetFirst(p => p.ContBarCode == bar);
                            if (baseCont != null)
                            {
                                // Net weight is the reading minus the stored container weight. For
                                // example, a reading of 1200 with a stored tare of 158 gives net
                                // 1042 and tare 158.
                                netwqty = reqDto.Weight - baseCont.WeightQty;
                                tarewqty = baseCont.WeightQty;
                            }
                        }
                    }
                    // The stock row was read by ContGrpBarCode, but this update matches
                    // RFIDBarCode and the BuildUp state. TolWQty is written even when the reported
                    // weight is 0.
                    _billInvnowrepository.UpdateModelColumns(p => new BillInvnow()
                    {
                        TolWQty = reqDto.Weight,
                        NetWQty= netwqty,
                        TareWQty= tarewqty,
                        Memo= reqDto.RFID,
                        EditTime=DateTime.Now
                    }, p => p.RFIDBarCode == bar&& p.InvStateCode== InvState.BuildUp.ToString());
                }
                
            }
            return res;
        }

        /// <inheritdoc/>
        public SRes<WCS_TaskInfo> CreateStockInWcsTask(CreateStockInWcsTaskRequest reqDto)
        {
            // Builds an inbound task that starts at the request's equipment code and targets
            // "srm". The device and SRM station are left empty and the task is created as
            // Assigned.
            SRes<WCS_TaskInfo> res = new SRes<WCS_TaskInfo>();
            //创建一个任务
            WCS_TaskInfo wcsTaskInfo = new WCS_TaskInfo() {
                Type = TaskType.EnterDepot,
                Status = TaskStatus.Assigned,         //空闲
                Priority = 0,
                Device = string.Empty,    //调用的机械设备，堆垛机/提升/RGV
                SrmStation = string.Empty,                            //入库站台
                AddrFrom = reqDto.EquCode,        //起始位置
                AddrTo = "srm",         //目标位置 
                LastInteractionPoint = string.Empty,        //最后一次交互的机械位置，提升机等         
                BarCode = reqDto.ContGrpBarCode,       //托盘条形码
                Floor = reqDto.Floor,
                Length = reqDto.Qty,
                AddTime = DateTime.Now,            //任务生成时间
                StartTime = DateTime.Now,          //开始执行时间
                DocID = 0,            //入库单ID
                PalletType = 1,
                ProdLine = 0,
                AddWho = "wms",                //创建者
                
                WarehouseCode = reqDto.WarehouseCode,
                Enabled = true,
                WorkBench =  reqDto.EquCode,
                MaterialCode=reqDto.MaterialCode,
                MatCode= reqDto.MatCode,
                BusType= reqDto.BusType
            };
            // The history copy is mapped before insertion, so its ID must be overwritten with the
            // inserted task's ID afterwards.
            var wcsTaskOld = _mapper.Map<WCS_TaskOld>(wcsTaskInfo);
            try
            {
                // The task, its history copy and its detail row are inserted in one transaction,
                // so a failure leaves none of them stored.
                _db.BeginTran();    //先开启事务
                WCS_TaskInfo taskInfo = _taskrepository.InsertReturnEntity(wcsTaskInfo);
                // The ID comes from the entity the insert returns, not from wcsTaskInfo, so the
                // history and detail rows point at the stored task.
                wcsTaskOld.ID = taskInfo.ID;
                _wcstaskoldrepository.InsertableSplitTable(wcsTaskOld);
               
                WCS_TaskDtl wcsTaskDtl = new WCS_TaskDtl()
                {
                    ID = Guid.NewGuid(),
                    CurPoint = reqDto.EquCode,
                    AddTime= DateTime.Now,
                    AddWho = "wms",
                    Enabled=true,
                    ParentTaskCode= taskInfo.ID,
                    Desc = reqDto.EquCode + "合金镀铜下线"
                };
                // The detail row records the task's starting point, which here is the equipment
                // the pallet comes from.
                _taskdetailrepository.InsertableSplitTable(wcsTaskDtl);
                _db.CommitTran();
                res.ResData = taskInfo;
            }
            catch (Exception ex)
            {
                // After rollback ResData stays unset, and the exception text is logged at
                // information level.
                _db.RollbackTran(); //失败后回滚事务
                res.ResCode = ResponseStatusCodeEnum.OperatorException.GetHashCode();
                res.ResMsg = ResponseStatusCodeEnum.OperatorException.GetDescription();
                _logger.LogInformation("保存任务异常：" + ex.ToString());
                return res;
            }
            return res;
        }

        /// <inheritdoc/>
        public SRes<WCS_TaskInfo> CreateStockOutWcsTask(CreateStockOutWcsTaskRequest reqDto)
        {
            // Builds an outbound task from a storage cell to an outlet. For example, tunnel 2
            // gives the device name "SRM2", and the equipment code serves as both SRM station and
            // destination.
            SRes<WCS_TaskInfo> res = new SRes<WCS_TaskInfo>();
            //处理业务类型
            string busType = EnumExt.GetDescription(reqDto.BusType);
            //创建一个任务
            WCS_TaskInfo wcsTaskInfo = new WCS_TaskInfo()
            {
                Type = TaskType.OutDepot,
                Status = TaskStatus.Assigned,         //空闲
                Priority = 0,
                Device = "SRM" + reqDto.Tunnel,    //调用的机械设备，堆垛机/提升/RGV
                SrmStation = reqDto.EquCode,                            //出库口
                AddrFrom = reqDto.CellNo,        //起始位置
                AddrTo = reqDto.EquCode,         //目标位置 
                LastInteractionPoint = string.Empty,        //最后一次交互的机械位置，提升机等         
                BarCode = reqDto.ContGrpBarCode,       //托盘条形码
                Floor = reqDto.Floor,
                Length = reqDto.Qty,
                AddTime = DateTime.Now,            //任务生成时间
                StartTime = DateTime.Now,          //开始执行时间
                DocID = 0,
                PalletType = 1,
                ProdLine = 0,
                AddWho = "wms",                //创建者

                WarehouseCode = reqDto.WarehouseCode,
                Enabled = true,
                WorkBench = reqDto.WorkBench,
                Tunnel = reqDto.Tunnel,
                BusType = busType,
                MatCode = reqDto.MatCode,
                MaterialCode= reqDto.MatCode,
                InvBarCode = reqDto.InvBarCode,
                IsFast = reqDto.IsFast,
                Grade = reqDto.Grade,
                IsSurplus = reqDto.IsSurplus,
                IsRework = reqDto.IsRework
            };
            var wcsTaskOld = _mapper.Map<WCS_TaskOld>(wcsTaskInfo);
            try
            {
                // Same ordering as inbound creation: the main task is inserted first so its ID can
                // link the history and detail rows before commit.
                _db.BeginTran();
                WCS_TaskInfo taskInfo = _taskrepository.InsertReturnEntity(wcsTaskInfo);
                wcsTaskOld.ID = taskInfo.ID;
                _wcstaskoldrepository.InsertableSplitTable(wcsTaskOld);
               
                // The detail row's current point is the source cell, because the pallet starts in
                // storage.
                WCS_TaskDtl wcsTaskDtl = new WCS_TaskDtl()
                {
                    ID = Guid.NewGuid(),
                    CurPoint = reqDto.CellNo,
                    AddTime = DateTime.Now,
                    AddWho = "wms",
                    Enabled = true,
                    ParentTaskCode = taskInfo.ID,
                    Desc = reqDto.EquCode + "合金空轮备料"
                };
                _taskdetailrepository.InsertableSplitTable(wcsTaskDtl);
                _db.CommitTran();
                res.ResData = taskInfo;
            }
            catch (Exception ex)
            {
                // Any failure among the three inserts undoes them all and returns
                // OperatorException with no task data.
                _db.RollbackTran();
                res.ResCode = ResponseStatusCodeEnum.OperatorException.GetHashCode();
                res.ResMsg = ResponseStatusCodeEnum.OperatorException.GetDescription();
                _logger.LogInformation("保存任务异常：" + ex.ToString());
                return res;
            }
            return res;
        }

        /// <inheritdoc/>
        public SRes<BillInvnow> CreateStock(List<BillInvinit> barList, string containerBarcode, ContainerType containerType,bool isEmptyCont=false)
        {
            // Single-barcode and multi-barcode requests take separate paths. A single stock row is
            // returned in ResData and several rows in ResDataList.
            SRes<BillInvnow> res = new SRes<BillInvnow>();
            if (string.IsNullOrEmpty(containerBarcode))
            {
                res.ResCode = ResponseStatusCodeEnum.ContGrpBarCodeNull.GetHashCode();
                res.ResMsg = ResponseStatusCodeEnum.ContGrpBarCodeNull.GetDescription();
                return res;
            }
            // An empty list, or any entry without an InvBarCode, is rejected before the database
            // is queried.
            if (barList.Count <= 0 || barList.Where(p => string.IsNullOrEmpty(p.InvBarCode)).Any())
            {
                res.ResCode = ResponseStatusCodeEnum.InfoLess.GetHashCode();
                res.ResMsg = "材料号信息不全";
                return res;
            }
            //校验条码信息是否存在
            if (barList.Count == 1)
            {
                var one = _billInvinitrepository.GetFirst(p => p.InvBarCode == barList.First().InvBarCode);
                if (one == null)
                {
                    res.ResCode = ResponseStatusCodeEnum.InfoLess.GetHashCode();
                    res.ResMsg = "没有条码信息";
                    return res;
                }
            }
            else
            {
                // Every requested barcode must have an init row. For example, three codes of which
                // one has no init row return two rows, and 2 ≠ 3 rejects the request. Repeating a
                // code in barList also makes the counts differ.
                var list = _billInvinitrepository.GetList(p => barList.Select(q => q.InvBarCode).Contains(p.InvBarCode));
                if (list.Count != barList.Count)
                {
                    res.ResCode = ResponseStatusCodeEnum.InfoLess.GetHashCode();
                    res.ResMsg = "条码信息不全";
                    return res;
                }
            }
            //循环生成多个镁合金库存
            var stockList = _mapper.Map<List<BillInvnow>>(barList);

            if (barList.Count == 1)
            {
                var stock = stockList.First();
                if (isEmptyCont)
                {
                    stock.ContGrpType = ContGrpType.Empty.GetHashCode();
                    // A single empty container with no recorded weight gets a default total and
                    // tare of 158. The multi-row path applies no such default.
                    if (stock.TolWQty == 0)
                    {
                        stock.TolWQty = 158;
                        stock.TareWQty = 158;
                    }
                }
                else
                {
                    stock.ContGrpType = ContGrpType.Material.GetHashCode();
                }
                stock.AddTime = DateTime.Now;
                // Each row gets a fresh ID from IdFactory, so any Id carried over by the mapping
                // is replaced.
                stock.Id = IdFactory.NewId();
                //单盘生成库存
                var recevieResult = _billInvnowrepository.InsertReturnEntity(stock);
                res.ResData = recevieResult;
            }
            else
            {
                foreach (var stock in stockList)
                {
                    stock.ContGrpType = isEmptyCont ? ContGrpType.Empty.GetHashCode() : ContGrpType.Material.GetHashCode();
                    stock.AddTime = DateTime.Now;
                    stock.Id = IdFactory.NewId();
                }
                // A bulk insert that reports false gives OperatorException; stockList is only
                // returned when the insert succeeds.
                bool recevieResult = _billInvnowrepository.InsertRange(stockList);
                if (!recevieResult)
                {
                    res.ResCode = ResponseStatusCodeEnum.OperatorException.GetHashCode();
                    res.ResMsg = ResponseStatusCodeEnum.OperatorException.GetDescription();
                    return res;
                }
                res.ResDataList = stockList;
            }
            return res;
        }

        /// <inheritdoc/>
        public SRes<GetTunnelEmptyConResponse> GetTunnelEmptyConCount(GetTunnelEmptyConCountRequest reqDto)
        {
            // ResDataList starts as an empty list and is then replaced by the final sorted list.
            SRes<GetTunnelEmptyConResponse> res = new SRes<GetTunnelEmptyConResponse> { ResDataList = new List<GetTunnelEmptyConResponse>() };
            //计算总开启的巷道
            var allTunnel = _basewarecellrepository.GetList().Select(p => p.Tunnel).Distinct();
            // Counts active cells in the Empty state whose container-group barcode matches an
            // in-stock empty-container stock row. Ordering by first-in time does not change the
            // per-tunnel counts taken next.
            var queryall = _basewarecellrepository.GetList(p => p.IsStop == 0 && p.StateNum == LocationState.Empty.GetHashCode())
                            .Join(_billInvnowrepository.GetList(p => p.ContGrpType == ContGrpType.Empty.GetHashCode() && p.InvStateCode == InvState.InStock.ToString()),
                                        loc => loc.ContGrpBarCode,
                                        stock => stock.ContGrpBarCode,
                                        (loc, stock) => new { loc, stock }
                            )
                            .OrderBy(a => a.stock.OneInTime).Select(a => a.loc);
            List<GetTunnelEmptyConResponse> list = new List<GetTunnelEmptyConResponse>();
            if (queryall.Any())
            {
                // Each tunnel with at least one match gets its number of matching cells.
                list = queryall.GroupBy(p => p.Tunnel)
                                .Select(loc => new GetTunnelEmptyConResponse
                                {
                                    Tunnel = loc.Key,
                                    Count = loc.Count()
                                }).ToList();
            }
            // Tunnels with no match are added with count 0, so every known tunnel appears once.
            foreach (var item in allTunnel)
            {
                if (!list.Where(p => p.Tunnel == item).Any())
                {
                    list.Add(new GetTunnelEmptyConResponse
                    {
                        Tunnel = item,
                        Count = 0
                    });
                }
            }
            // Sorting is ascending by count, so the tunnel holding the fewest empty containers
            // comes first. For example, counts 4, 0 and 2 for tunnels 1, 2 and 3 give the order 2,
            // 3, 1.
            var allTun = list.OrderBy(p => p.Count).ToList();
            res.ResDataList = allTun;
            return res;
        }
    }
}
