/*
 * Manages one warehouse's stock, and the conveyor and crane tasks that move it, through SqlSugar
 * repositories that share the transaction handle _db. ApplyProductionStockOut picks the oldest
 * matching pallet, locks its location and stock row, and writes a flow record. It then calls
 * CreateStockOutTask, which writes the outbound task, a copy into the split task-history table and
 * one detail row, all inside the caller's open transaction. PtPurchaseTask creates a placeholder
 * stock row prefixed "Test" plus an inbound task, and InsertStockInfo later replaces one such
 * placeholder with the real stock copied from the init table. GetCurStockList is a read-only paged
 * stock query joined to material master data.
 */
using AutoMapper;
using Microsoft.Extensions.Logging;
using SqlSugar;
using System;
using System.Collections.Generic;
using System.Linq;
using wms.dto;
using wms.dto.request.pt;
using wms.dto.request.pt.dto;
using wms.dto.response;
using wms.dto.response.pt;
using wms.service.IService;
using wms.sqlsugar;
using wms.sqlsugar.model.pt;
using wms.util;
using wms.util.Check;
using wms.util.Ext;

namespace wms.service.Service
{
    /// <summary>
    ///   机电厂库
    /// </summary>
    public class PTService : IPTService
    {
        /// <summary>
        ///   自动映射
        /// </summary>
        private readonly IMapper _mapper;
        /// <summary>
        ///   日志
        /// </summary>
        private readonly ILogger<PTService> _logger;
        /// <summary>
        ///   总任务表
        /// </summary>
        private RepositoryTask<ptWCS_TaskInfo> _ptwcsTaskinfo { get; }
        /// <summary>
        /// 库位信息
        /// </summary>
        private Repository<ptBaseWareLocation> _baseWareLocationrepository { get; }
        /// <summary>
        ///   任务表
        /// </summary>
        private RepositoryTask<ptWCS_TaskOld> _ptwcsTaskold { get; }
        /// <summary>
        ///   库存流水表
        /// </summary>
        private Repository<ptBillInvFlow> _ptBillInvFlow { get; }
        /// <summary>
        ///   库存表
        /// </summary>
        private Repository<ptBillInvnow> _ptbillInvnow { get; }
        /// <summary>
        ///   库存初始化表
        /// </summary>
        private Repository<ptBillInvinit> _ptbillInvinit { get; }
        /// <summary>
        ///   任务子表
        /// </summary>
        private RepositoryTask<ptWCS_TaskDtl> _ptwcsTaskdtl { get; }

        /// <summary>
        /// Transaction handle used by every write method: each one calls BeginTran before its
        /// repository writes, CommitTran after the last one, and RollbackTran in its catch block.
        /// </summary>
        private ITenant _db { get; }

        /// <summary>
        /// 领料出库
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        private SRes ApplyProductionStockOut(ProductionStockOutRequest request)
        {


            // On success res is returned unchanged, so callers see its default code; only the
            // failure branches set ResCode and ResMsg. Candidates are non-stopped Full locations
            // joined on ContGrpBarCode to stock that is Ok and UnLocked, ordered oldest
            // ProductTime first.
            SRes res = new SRes();
            //默认按生产日期排序出库
            var stocks  = from loc in _baseWareLocationrepository.GetList(p => p.IsStop == 0 && p.StateNum == LocationState.Full.GetHashCode())
            join stock in _ptbillInvnow.GetList(p => p.InvStateCode == InvState.Ok.ToString() && p.ExecStateCode == InvLockState.UnLocked.ToString()) on loc.ContGrpBarCode equals stock.ContGrpBarCode
                orderby stock.ProductTime
                 select new { stock.MatCode, stock.InvBarCode, stock.BoilerNo, stock.RodBarCode, stock.Grade, stock.PackNo,
                     stock.InvStateCode, stock.ProductTime, loc.Col, loc.Layer, loc.Shelf, loc.Depth, loc.Code, loc.Tunnel,
                     loc.WarehouseCode, loc.ContGrpBarCode, loc.Id,loc.StateNum };

            // Each filter applies only when its request field is non-empty, and Where keeps the
            // ProductTime order, so the later First() is still the oldest match.
            if (!string.IsNullOrEmpty(request.MatCode))
            {
                stocks = stocks.Where(p => p.MatCode == request.MatCode);
            }
            if (!string.IsNullOrEmpty(request.MatBarCode))
            {
                stocks = stocks.Where(p => p.InvBarCode == request.MatBarCode);
            }
            if (!string.IsNullOrEmpty(request.BoilerNo))
            {
                stocks = stocks.Where(p => p.BoilerNo == request.BoilerNo);
            }
            if (!string.IsNullOrEmpty(request.PackNo))
            {
                stocks = stocks.Where(p => p.PackNo == request.PackNo);
            }

            // Example message: MatCode "M1" and BoilerNo "B2" give "M1|B2" followed by the enum
            // description.
            if (stocks == null||!stocks.Any())
            {
                res.ResCode = ResponseStatusCodeEnum.PtVirtualMatNoMatchStockError.GetHashCode();
                res.ResMsg = request.MatCode + "|" + request.BoilerNo + EnumExt.GetDescription(ResponseStatusCodeEnum.PtVirtualMatNoMatchStockError);
                return res;
            }
            if (string.IsNullOrEmpty(request.BoilerNo))
            {
                if (stocks.GroupBy(p => p.BoilerNo).Count() > 1)
                {
                    //按库存生产时间优先级排序 不同炉号的优先级
                    var group = stocks.OrderBy(p => p.ProductTime).GroupBy(p => p.BoilerNo);
                    var pici = true;
                }
            }
            //先进先出 按库存生产时间排序
            var temploc = stocks.First();
            
            
            // Tunnels map in pairs (1–2, 3–4, 5–6, 7–8) to one station code; that code becomes
            // both SrmStation and AddrTo of the task, and any other tunnel keeps the initial
            // value.
            string equipCode ="";

            if (temploc.Tunnel == 1 || temploc.Tunnel == 2)
            {
                equipCode = "";
            }
            else if (temploc.Tunnel == 3 || temploc.Tunnel == 4)
            {
                equipCode = "";
            }
            else if (temploc.Tunnel == 5 || temploc.Tunnel == 6)
            {
                equipCode = "";
            }
            else if (temploc.Tunnel == 7 || temploc.Tunnel == 8)
            {
                equipCode = "";
            }

            // Re-reads the full stock row for the chosen container with the same Ok/UnLocked
            // filter, because its Id, LengthQty and other columns are needed for the update, the
            // flow record and the task quantity.
            var sotck = _ptbillInvnow.GetFirst(p=>p.ContGrpBarCode==temploc.ContGrpBarCode&& p.InvStateCode == InvState.Ok.ToString() && p.ExecStateCode == InvLockState.UnLocked.ToString());
            try
            {
                // Location, stock, flow and task writes share one transaction, so an exception
                // anywhere, including a failed task creation, rolls all of them back.
                _db.BeginTran();
                #region  库位状态 = 出库中 ptBaseWareLocation
                // Moving the location out of Full removes it from the candidate query, so the same
                // pallet cannot be picked again by a later call.
                _baseWareLocationrepository.UpdateModelColumns(p => new ptBaseWareLocation() { StateNum = LocationState.Occupied.GetHashCode() }, p => p.Id == temploc.Id);
                #endregion
                
                #region  修改库存 库存状态
                // Handled likewise removes the stock row from the Ok filter used above.
                _ptbillInvnow.UpdateModelColumns(p => new ptBillInvnow() { InvStateCode = InvState.Handled.ToString(), EditTime = DateTime.Now }, p => p.Id == sotck.Id);
                #endregion
                #region 增加流水
                // sotck was read before the update, so the mapped copy still carries Ok; the state
                // is overwritten with Handled, and a fresh Id keeps the flow row from reusing the
                // stock row's key.
                var flow = _mapper.Map<ptBillInvFlow>(sotck);
                flow.InvStateCode = InvState.Handled.ToString();
                flow.AddTime = DateTime.Now;
                flow.Id = IdFactory.NewId();
                _ptBillInvFlow.Insert(flow);
                #endregion
              
                #region 生产领料出库任务
                // MatCode and InvBarCode come from the request, not from the chosen stock, so they
                // are empty in the task when the caller filtered only by boiler or pack number.
                PtCreateStockOutTaskRequest ptreqDto = new PtCreateStockOutTaskRequest()
                {
                    ContGrpBarCode = temploc.ContGrpBarCode,
                    CellNo = temploc.Code,
                    EquCode = equipCode,
                    Qty = sotck.LengthQty,
                    Tunnel = temploc.Tunnel.ToString(),
                    WarehouseCode = temploc.WarehouseCode,
                    MatCode = request.MatCode,
                    InvBarCode = request.MatBarCode,
                    BusType= PtTaskBusType.ProductionStockOut.GetDescription(),
                    DocNo = request.BillCode,
                };
                // CreateStockOutTask catches its own errors and signals failure by leaving ResData
                // null; throwing here routes that failure into the rollback below.
                var taskRes = CreateStockOutTask(ptreqDto);
                if (taskRes.ResData == null) throw new Exception(taskRes.ResMsg);
                #endregion
                _db.CommitTran();
            }
            catch (Exception ex)
            {
              
                // The full exception is only logged; the caller receives the generic ServerError
                // code and description.
                _db.RollbackTran();
                _logger.LogInformation(ex.ToString());
                res.ResCode = ResponseStatusCodeEnum.ServerError.GetHashCode();
                res.ResMsg = ResponseStatusCodeEnum.ServerError.GetDescription();
                return res;
            }
     
            return res;
        }
        /// <summary>
        /// 生成下架任务
        /// </summary>
        /// <param name="reqDto"></param>
        /// <returns></returns>
        private SRes<ptWCS_TaskInfo> CreateStockOutTask(PtCreateStockOutTaskRequest reqDto)
        {
            // Builds one outbound task from the crane cell to the station, then persists it with
            // its history copy and detail row.
            SRes<ptWCS_TaskInfo> res = new SRes<ptWCS_TaskInfo>();
            #region taskinfo
            // Device is "SRM" plus the tunnel, e.g. tunnel "3" gives "SRM3". DocID uses int.Parse,
            // which runs before the try block, so a null or non-numeric DocNo throws straight to
            // the caller instead of producing a ServerError result.
            ptWCS_TaskInfo newTask_Info = new ptWCS_TaskInfo()
            {
                Type = TaskType.Out,
                Status = TaskStatus.InitComplete,
                Priority = 0,
                Device = "SRM" + reqDto.Tunnel,
                SrmStation = reqDto.EquCode,
                AddrFrom = reqDto.CellNo,
                AddrTo = reqDto.EquCode,
                LastInteractionPoint = "",
                BarCode = reqDto.ContGrpBarCode,
                Length = reqDto.Qty,
                AddTime = DateTime.Now,
                StartTime = DateTime.Now,
                DocID = int.Parse(reqDto.DocNo),
                PalletType = 1,
                ProdLine = 0,
                AddWho = "wms",
                WarehouseCode = reqDto.WarehouseCode,
                Enabled = true,
                Tunnel = reqDto.Tunnel,

                BusType = reqDto.BusType,
                MatCode = reqDto.MatCode,
                MaterialCode = reqDto.MatCode,
                InvBarCode = reqDto.InvBarCode,
            };
            #endregion

            try
            {
                _db.BeginTran();
                // InsertReturnEntity returns the saved row with its generated ID, which the
                // history copy and the detail's ParentTaskCode both need.
                var instask_info = _ptwcsTaskinfo.InsertReturnEntity(newTask_Info);

                #region  task_old
                // The history copy is mapped from the inserted entity, so it carries the same ID
                // and values as the live task.
                ptWCS_TaskOld newTask_old = _mapper.Map<ptWCS_TaskOld>(instask_info);
                _ptwcsTaskold.InsertableSplitTable(newTask_old);
                #endregion
                #region taskdetail
                // Links the detail to the task through ParentTaskCode; its Desc is the cell code
                // followed by the business text.
                var task_detail = new ptWCS_TaskDtl()
                {
                    ID = Guid.NewGuid(),
                    CurPoint = reqDto.CellNo,
                    AddTime = DateTime.Now,
                    AddWho = "wms",
                    Enabled= true,
                    ParentTaskCode = instask_info.ID,
                    Desc = reqDto.CellNo + "生产领料出库",
                };
                _ptwcsTaskdtl.InsertableSplitTable(task_detail);
                #endregion
                _db.CommitTran();
                // ResData is set only after commit, so a null ResData always means the save
                // failed.
                res.ResData = instask_info;
            }
            catch (Exception ex)
            {
                _db.RollbackTran();
                res.ResCode = ResponseStatusCodeEnum.ServerError.GetHashCode();
                res.ResMsg = ResponseStatusCodeEnum.ServerError.GetDescription();
                _logger.LogInformation("保存任务异常：" + ex.ToString());
                return res;
            }

            return res;
        }

        /// <summary>
        /// 生成生产退货任务
        /// </summary>
        /// <param name="reqDto"></param>
        /// <returns></returns>
        public SRes ProductionFeedBack(ProductionFeedBackRequest reqDto)
        {
            SRes res = new SRes();
            return res;
        }
        /// <summary>
        /// 新增库存
        /// </summary>
        /// <param name="reqDto"></param>
        /// <returns></returns>
        public SRes StockChange(PtStockChangeRequest reqDto)
        {
            SRes res = new SRes();

            return res;
        }
        /// <summary>
        /// 生产变更后入库
        /// </summary>
        /// <param name="reqDto"></param>
        /// <returns></returns>
        public SRes ProductionBack(ProductionBackRequest reqDto)
        {
            SRes res = new SRes();
            return res;
        }
        /// <summary>
        /// 根据物料条码获取物料信息
        /// </summary>
        /// <param name="reqDto"></param>
        /// <returns></returns>
        public PTGetCurStockListResponse GetCurStockList(wms.dto.request.pt.PtGetCurStockListRequest reqDto)
        {
            // list starts empty, so a response built from a failed query still serializes as an
            // empty array.
            PTGetCurStockListResponse res = new PTGetCurStockListResponse()
            {
                list = new List<PtResDataItem>()
            };

            int total_num = 0;
            // The left join keeps stock rows with no matching material, and their material fields
            // stay default. Only Ok stock is listed, and every text filter is a substring match;
            // RFID is matched against ContGrpBarCode. LocCode concatenates row, column and layer
            // without separators, e.g. 2, 15, 3 gives "2153". ToPageList fills total_num with the
            // unpaged count.
            List<PtResDataItem> datalist = _ptbillInvnow.Context.Queryable<ptBillInvnow, ptBaseMater>((inv, mater)
            => new object[] { JoinType.Left, inv.MatCode == mater.Code })
                .Where((inv, mater) => inv.InvStateCode == InvState.Ok.ToString()).WhereIF(!string.IsNullOrEmpty(reqDto.MatCode), (inv, mater) => inv.MatCode.Contains(reqDto.MatCode))
                .WhereIF(!string.IsNullOrEmpty(reqDto.MatName), (inv, mater) => inv.MatName.Contains(reqDto.MatName))
                .WhereIF(!string.IsNullOrEmpty(reqDto.BoilerNo), (inv, mater) => inv.BoilerNo.Contains(reqDto.BoilerNo)).WhereIF(!string.IsNullOrEmpty(reqDto.RFID), (inv, mater) => inv.ContGrpBarCode.Contains(reqDto.RFID))
                .WhereIF(!string.IsNullOrEmpty(reqDto.MatBarCode), (inv, mater) => inv.InvBarCode.Contains(reqDto.MatBarCode)).WhereIF(!string.IsNullOrEmpty(reqDto.Batch), (inv, mater) => inv.BatchNo.Contains(reqDto.Batch)).Select((inv, mater) => new PtResDataItem()
                {
                    //库存表
                    RFID = inv.ContGrpBarCode,
                    RodBar = inv.RodBarCode,
                    BoilerNo = inv.BoilerNo,
                    MatBarCode = inv.InvBarCode,
                    PackNo = inv.PackNo,
                    Batch = inv.BatchNo,
                    Carbon = inv.CaQty,
                    ProductDate = inv.ProductTime,
                    Brand = inv.BrandNo,
                    Describe = inv.Describe,
                    ExecStandard = inv.ExecStd,
                    Licence = inv.LicenceCode,
                    PackWeight = inv.TolWQty,
                    //基础物料
                    FigureNo = mater.FigureNo,
                    ComCode = mater.ComCode,
                    ComName = mater.ComName,
                    CalcUnit = mater.CalcUnit,
                    StockUnit = mater.StockUnit,
                    Weight = mater.Weight,
                    WeightUnit = mater.WeightUnit,
                    IsHold = mater.IsHold,
                    HoldDuration = inv.HoldDuration,
                    //库位信息
                    LocCell = inv.PutCol.ToString(),
                    LocLayer = inv.PutLayer.ToString(),
                    LocRow = inv.PutRow.ToString(),
                    LocCode = inv.PutRow.ToString() + inv.PutCol.ToString() + inv.PutLayer.ToString(),
                    WareCode = "pthouse",
                }).ToPageList(reqDto.PageIndex, reqDto.PageSize, ref total_num);
           
                    // TotalCount is the total number of matching rows, not the size of this page.
                    res.TotalCount = total_num;
                    res.list = datalist;
                
            return res;
        }

        /// <summary>
        /// 采购组盘
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public SRes PtPurchaseTask(PtUnboundRequest request)
        {

            // The placeholder stock is Waiting and Locked, so ApplyProductionStockOut's
            // Ok/UnLocked filter never selects it. Its barcode uses a 12-hour clock, e.g.
            // 14:05:09.123 gives "Test020509123".
            SRes res = new SRes();
            try
            {
                var ptbillInvnow = new ptBillInvnow()
                {
                    WarehouseId = 1685164446336552960,
                    ContGrpBarCode = "Test" + DateTime.Now.ToString("hhmmssfff"),
                    ContGrpId = GetId(),
                    InvStateCode = InvState.Waiting.ToString(),
                    ExecStateCode = InvLockState.Locked.ToString(),
                };
                // Inbound task starting at the requested equipment; barcode, destination, tunnel
                // and material are left empty.
                var ptwcstaskinfo = new ptWCS_TaskInfo()
                {
                    Status = TaskStatus.InitComplete,
                    Type = TaskType.In,
                    Priority = 0,
                    Device = request.Equip,
                    SrmStation = request.Equip,
                    AddrFrom = request.Equip,
                    BarCode = "",
                    StartTime = DateTime.Now,
                    AddTime = DateTime.Now,
                    EditTime = DateTime.Now,
                    AddWho = "wms",
                    EditWho = "wms",
                    WarehouseCode = "pthouse",
                    WorkBench = request.Equip,
                    AddrTo = "",
                    Tunnel = "",
                    PalletType = 1,
                    MaterialCode = "",
                    BusType = PtTaskBusType.PurchaseInStock.GetDescription()
                };

                // The stock placeholder, task, history copy and detail are saved together or
                // rolled back together.
                _db.BeginTran();
                _ptbillInvnow.Insert(ptbillInvnow);
                var taskinfo = _ptwcsTaskinfo.InsertReturnEntity(ptwcstaskinfo);
                #region  task_old
                ptWCS_TaskOld newTask_old = _mapper.Map<ptWCS_TaskOld>(taskinfo);
                _ptwcsTaskold.InsertableSplitTable(newTask_old);
                #endregion
                #region taskdetail
                var task_detail = new ptWCS_TaskDtl()
                {
                    ID = Guid.NewGuid(),
                    CurPoint = request.Equip,
                    AddTime = DateTime.Now,
                    AddWho = "wms",
                    Enabled=true,
                    ParentTaskCode = taskinfo.ID,
                    Desc = taskinfo.BusType
                };
                _ptwcsTaskdtl.InsertReturnEntity(task_detail);
                #endregion
                _db.CommitTran();
            }
            catch (Exception ex)
            {
                _db.RollbackTran();
                res.ResCode = ResponseStatusCodeEnum.ServerError.GetHashCode();
                // Unlike the other methods, the exception message is appended to the description
                // returned to the caller.
                res.ResMsg = ResponseStatusCodeEnum.ServerError.GetDescription() + ex.Message;
                return res;
            }
            return res;
        }
        /// <summary>
        /// Thin wrapper over IdFactory.NewId, used for the placeholder's ContGrpId.
        /// </summary>
        private long GetId()
        {
            return IdFactory.NewId();
        }
        /// <summary>
        /// 入库单详情 --直接插入数据库
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public SRes InsertStockInfo(string code)
        {
            // Looks up the init record for the container code first; a missing record returns
            // PtVirtualNoStockInfo before anything is written.
            SRes res = new SRes();
            //根据条码获取库存初始化信息
            var stockinit = _ptbillInvinit.GetSingle(p => p.ContGrpBarCode == code);
            if (stockinit == null)
            {
                res.ResCode = ResponseStatusCodeEnum.PtVirtualNoStockInfo.GetHashCode();
                res.ResMsg = code + EnumExt.GetDescription(ResponseStatusCodeEnum.PtVirtualNoStockInfo);
                return res;
            }
            //获取测试库存数据
            var stockdata = _ptbillInvnow.GetList(p => p.ContGrpBarCode.StartsWith("Test"));
            if (!stockdata.Any())
            {
                res.ResCode = ResponseStatusCodeEnum.PtNoTestStockData.GetHashCode();
                res.ResMsg = code + EnumExt.GetDescription(ResponseStatusCodeEnum.PtNoTestStockData);
                return res;
            }
            // Takes whichever placeholder comes first, with no link to code, so any pending
            // placeholder is consumed.
            var stock = stockdata.First();
            //测试库存转物理库存数据
            var newstock = _mapper.Map<ptBillInvnow>(stockinit);
            newstock.AddTime = DateTime.Now;
            newstock.EditTime = DateTime.Now;
            #region 入库
            try
            {
                // Delete, insert and flow record share a transaction, so the placeholder is
                // removed only if the real stock and its flow row are saved.
                _db.BeginTran();
                //删除测试库存
                _ptbillInvnow.DeleteById(stock.Id);
                //插入物理库存
                _ptbillInvnow.Insert(newstock);
                _ptBillInvFlow.Insert(_mapper.Map<ptBillInvFlow>(newstock));
                _db.CommitTran();
            }
            catch (Exception )
            {
                _db.RollbackTran();
                // The exception is discarded; the caller sees only the InsertFSError code and
                // description.
                res.ResCode = ResponseStatusCodeEnum.InsertFSError.GetHashCode();
                res.ResMsg = ResponseStatusCodeEnum.InsertFSError.GetDescription();
                return res;
            }
            #endregion
            return res;

        }
    }
}
