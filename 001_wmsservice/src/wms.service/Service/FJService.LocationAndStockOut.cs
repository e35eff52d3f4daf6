/*
 * Assigns storage cells to inbound or move tasks, starts empty-pallet-group outbound runs, and
 * keeps container and inventory-flow records. ApplyStockInLocTemp checks the stored WCS task and
 * its frozen stock, then hands the material, tunnel, height and warehouse to ApplyLoc to pick a
 * cell. ApplyEmptyPalletGroupOutStorage picks one stocked empty pallet group and, in one
 * transaction, locks its cell, sets its stock to Manual_Out, writes a flow row and calls
 * CreateStockOutWcsTask. CreateStockOutWcsTask writes the live task, its history copy and a detail
 * row in its own transaction. CheckContinfo and CreateInvFlow are standalone helpers over the
 * container and flow tables.
 */
using AutoMapper;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using WCS.Entity.fj;
using wms.dto;
using wms.dto.request.fj;
using wms.dto.response;
using wms.dto.response.fj;
using wms.service.IService;
using wms.sqlsugar;
using wms.sqlsugar.model.fj;
using wms.util.Check;
using wms.util.Ext;

namespace wms.service.Service
{
    public partial class FJService : IFJService
    {
        public SRes<FJApplyStockInLocResponse> ApplyStockInLocTemp(FJApplyStockInLocRequest reqEntity)
        {
            SRes<FJApplyStockInLocResponse> sRes = new SRes<FJApplyStockInLocResponse>() { ResCode = ResponseStatusCodeEnum.Ok.GetHashCode(), ResMsg = ResponseStatusCodeEnum.Ok.GetDescription(), ResData = new FJApplyStockInLocResponse() };

            // Looks up the task by number in the history table, searching only three of its split
            // tables, so a task held in any other split table reads as not found.
            var wcstask = _wcstaskoldrepository.AsQueryable().SplitTable(tabs => tabs.Take(3)).Where(p => p.Id == reqEntity.TaskNum).First();
            if (wcstask == null)
            {
                sRes.ResCode = ResponseStatusCodeEnum.wcsTaskNotFound.GetHashCode();
                sRes.ResMsg = ResponseStatusCodeEnum.wcsTaskNotFound.GetDescription();
                return sRes;
            }
            // Only out-storage tasks are refused here; inbound and move tasks go on to cell
            // assignment.
            if (wcstask.Type == TaskType.OutStorage)
            {
                sRes.ResCode = ResponseStatusCodeEnum.TaskTypeError.GetHashCode();
                sRes.ResMsg = "该任务是出库任务，不能分配货位；任务号" + wcstask.Id;
                return sRes;
            }
            // A task that already has a real destination (anything but empty or "SRM") gets that
            // cell back instead of a new one. For example, AddrTo "2-15-3" gives Row 2, Colomn 15
            // and Layer 3, and the tunnel comes from the task rather than the request.
            if (!string.IsNullOrEmpty(wcstask.AddrTo) && wcstask.AddrTo != "SRM")
            {
                sRes.ResData.TunnelNum = wcstask.Tunnel;
                sRes.ResData.CellNo = wcstask.AddrTo;
                sRes.ResData.Row = wcstask.AddrTo.Split('-')[0] != null ? int.Parse(wcstask.AddrTo.Split('-')[0]) : 0;
                sRes.ResData.Colomn = wcstask.AddrTo.Split('-')[1] != null ? int.Parse(wcstask.AddrTo.Split('-')[1]) : 0;
                sRes.ResData.Layer = wcstask.AddrTo.Split('-')[2] != null ? int.Parse(wcstask.AddrTo.Split('-')[2]) : 0;
                return sRes;
            }

            if (reqEntity.TunnelNum <= 0)
            {
                sRes.ResCode = ResponseStatusCodeEnum.wcsTaskTunnelNotFillin.GetHashCode();
                sRes.ResMsg = ResponseStatusCodeEnum.wcsTaskTunnelNotFillin.GetDescription();
                return sRes;
            }

            var the_warehoue = _basewarehouserepository.GetFirst(p => p.Code == wcstask.WarehouseCode);
            if (the_warehoue == null)
            {
                sRes.ResCode = ResponseStatusCodeEnum.wcsTaskNotFoundWareHouse.GetHashCode();
                sRes.ResMsg = ResponseStatusCodeEnum.wcsTaskNotFoundWareHouse.GetDescription();
                return sRes;
            }
            // The pallet group's stock must be in the Frozen state; the task barcode is trimmed
            // before matching.
            var the_stock = _billInvnowrepository.GetFirst(p => p.ContGrpBarCode == wcstask.BarCode.Trim() && p.InvStateCode == InvState.Frozen.ToString());

            if (the_stock == null)
            {
                sRes.ResCode = ResponseStatusCodeEnum.CheckInvFlowError.GetHashCode();
                sRes.ResMsg = ResponseStatusCodeEnum.CheckInvFlowError.GetDescription();
                return sRes;
            }

            if (reqEntity.TunnelNum <= 0)
            {
                sRes.ResCode = ResponseStatusCodeEnum.TaskTypeError.GetHashCode();
                sRes.ResMsg = "没有传巷道值";
                return sRes;
            }
            // The request height becomes the cell Size to match, and IsMove is set only for move
            // tasks, which changes the free-cell rule in ApplyLoc.
            return ApplyLoc(new FJApplyLocRequest() { MaterialId = the_stock.MatId, MaterialCode = the_stock.MatCode, Size = reqEntity.Height, TunnelNum = reqEntity.TunnelNum, WarehuoseId = the_warehoue.Id, IsMove=wcstask.Type == TaskType.Move });
        }

        public SRes<FJApplyStockInLocResponse> ApplyLoc(FJApplyLocRequest reqEntity)
        {
            SRes<FJApplyStockInLocResponse> sRes = new SRes<FJApplyStockInLocResponse>() { ResCode = ResponseStatusCodeEnum.Ok.GetHashCode(), ResMsg = ResponseStatusCodeEnum.Ok.GetDescription(), ResData = new FJApplyStockInLocResponse() };
            // Counts the free, enabled, normal cells in this tunnel, warehouse and size, at any
            // depth.
            var locationTest = _basewarecellrepository.GetList(p => p.IsStop == 0 && p.StateNum == FjLocationState.Usable && p.TypeNum == FJLocationType.Norm && p.Tunnel == reqEntity.TunnelNum && p.WarehouseId == reqEntity.WarehuoseId && p.Size == reqEntity.Size);
            // A non-move request fails unless at least two such cells are free, so when a single
            // cell is left only a move can take it.
            if (!reqEntity.IsMove&&( locationTest == null || locationTest.Count < 2)) { sRes.ResCode = ResponseStatusCodeEnum.ApplyLocNotFound.GetHashCode(); sRes.ResMsg = ResponseStatusCodeEnum.ApplyLocNotFound.GetDescription(); return sRes; }

            //深度为1并且高度符合的可用货位(尽量不让搬运小车攀爬)
            var listloc = _basewarecellrepository.Context.Queryable<BaseWarecell>().Where(loc1 => loc1.IsStop == 0 && loc1.StateNum == FjLocationState.Usable && loc1.TypeNum == FJLocationType.Norm && loc1.Tunnel == reqEntity.TunnelNum && loc1.WarehouseId == reqEntity.WarehuoseId && loc1.Size == reqEntity.Size
            && (loc1.Depth == 1)).Where(loc1 => loc1.Tunnel == reqEntity.TunnelNum).Select(loc1 => new { loc1.Code, loc1.Id, loc1.Row, loc1.Col, loc1.Layer, loc1.Tunnel }).ToList();
            if (listloc.Any())
            {
                // Takes the lowest layer first, then the lowest column, then the lowest row. With
                // candidates at layer 1 col 5 row 2 and layer 1 col 3 row 1, the col 3 cell is
                // chosen.
                var currenloc = listloc.ToList().OrderBy(p => p.Layer).ThenBy(p => p.Col).ThenBy(p => p.Row).First();
                sRes.ResData.TunnelNum = currenloc.Tunnel.ToString();
                sRes.ResData.WarehuoseId = reqEntity.WarehuoseId;
                sRes.ResData.CellNo = currenloc.Code;
                sRes.ResData.Row = currenloc.Row;
                sRes.ResData.Colomn = currenloc.Col;
                sRes.ResData.Layer = currenloc.Layer;
                return sRes;
            }
            else
            {
                // No depth-1 cell matched, even if deeper cells of the right size are free.
                sRes.ResCode = ResponseStatusCodeEnum.ApplyLocNotFound.GetHashCode(); sRes.ResMsg = ResponseStatusCodeEnum.ApplyLocNotFound.GetDescription();
                return sRes;
            }
        }

        /// <summary>
        /// 空组托，申请出库子方法
        /// </summary>
        /// <param name="reqDto"></param>
        public SRes ApplyEmptyPalletGroupOutStorage(FjApplyEmptyPalletGroupOutStorageRequest reqDto)
        {
            SRes response = new SRes();

            //1检查当前是否才有目标分拣机的任务未完
            var task = _wcstaskoldrepository.AsQueryable().Where(x => x.Status < TaskStatus.Finish && x.AddrTo == reqDto.AddTo).SplitTable(v => v.Take(2));
            // Only one open task per target unstacker is allowed, so a second request for the same
            // AddTo is refused until the first finishes.
            if (task.Any())
            {
                response.ResCode = ResponseStatusCodeEnum.AddTo_Task_Not_Fished.GetHashCode();
                response.ResMsg = "拆盘机" + reqDto.AddTo + "已存在未结束任务";
                return response;
            }
            //2对库位、库存进行联合查询

            var rstock = _basewarecellrepository.GetList(p => p.IsStop == 0 && p.StateNum == FjLocationState.Full)
                 .Join(_billInvnowrepository.GetList(p => p.ContGrpType == FJContainerType.EmptyPallet && p.InvStateCode == InvState.Stock.ToString() &&  p.ExecStateCode == InvLockState.UnLock.ToString() && p.ContGrpType == FJContainerType.EmptyPallet), loc => loc.ContGrpBarCode, stock => stock.ContGrpBarCode, (loc, stock) => new { loc, stock }).OrderBy(a => a.stock.AddTime)
                  .Select(a => new
                  {
                      matcode = a.stock.MatCode,
                      invbarcode = a.stock.InvBarCode,
                      rfidbarcode = a.stock.RFIDBarCode,
                      isfast = a.stock.IsFast,
                      grade = a.stock.Grade,
                      issurplus = a.stock.IsSurplus,
                      isrework = a.stock.IsRework,
                      invstatecode = a.stock.InvStateCode,
                      producttime = a.stock.ProductTime,
                      loccol = a.loc.Col,
                      loclayer = a.loc.Layer,
                      locshelf = a.loc.Shelf,
                      locdepth = a.loc.Depth,
                      loccode = a.loc.Code,
                      loctunnel = a.loc.Tunnel,
                      locwarehouse = a.loc.WarehouseCode,
                      locbarcode = a.loc.ContGrpBarCode,
                      locid = a.loc.Id,
                      locstate = a.loc.StateNum
                  }).Where(p => reqDto.FJPalletType == ContainerType.Normal ? p.locstate == FjLocationState.Full : true);   //6只找出最先进的正常托盘
            // The message joins the requested pallet type's description with the not-found text.
            if (rstock == null || !rstock.Any()) { response.ResCode = ResponseStatusCodeEnum.Empty_Norm_Pallet_Not_Found.GetHashCode(); response.ResMsg = reqDto.FJPalletType.GetDescription() + ResponseStatusCodeEnum.Empty_Norm_Pallet_Not_Found.GetDescription(); return response; }

            // LINQ OrderBy is stable, so this picks the earliest production time and breaks ties
            // by the earliest AddTime from the first sort.
            var orderbyRstock = rstock.OrderBy(p => p.producttime);
            var temploc = orderbyRstock.First();

            // Reloads the full stock row for the chosen barcode, since the flow record and the
            // quantity need fields the projection dropped.
            var sotck = _billInvnowrepository.GetFirst(p => p.ContGrpBarCode == temploc.locbarcode && p.InvStateCode == InvState.Stock.ToString());
            try
            {
                // The cell lock, the stock state change, the flow row and the task creation commit
                // or roll back together.
                _db.BeginTran();
                _basewarecellrepository.UpdateModelColumns(p => new BaseWarecell() { StateNum = FjLocationState.Locked }, p => p.Id == temploc.locid);
                _billInvnowrepository.UpdateModelColumns(p => new BillInvnow() { InvStateCode = InvState.Manual_Out.ToString(), EditTime = DateTime.Now }, p => p.Id == sotck.Id);
                // The flow row is a mapped copy of the stock row with its own new Id, the current
                // time and the Manual_Out state.
                BillInvflow BillFlow = _mapper. Map<BillInvflow>(sotck);
                BillFlow.InvStateCode = InvState.Manual_Out.ToString();
                BillFlow.AddTime = DateTime.Now;
                BillFlow.Id = IdFactory.NewId();
                BillFlow.Memo = "空托出库";

                _billInvflow.Insert(BillFlow);
  
                //创建wcs任务
                var taskRes = CreateStockOutWcsTask(new FJCreateStockOutWcsTaskRequest()
                {
                    ContGrpBarCode = temploc.locbarcode,   CellNo = temploc.loccode, EquCode = reqDto.AddTo, Floor = 2, Qty = sotck.LengthQty, Tunnel = temploc.loctunnel.ToString(), WarehouseCode = temploc.locwarehouse, BusType = FJTaskBusType.Empty_Group_OutStorage
                });
                // CreateStockOutWcsTask catches its own errors and returns null ResData, so this
                // throw is what rolls back the cell lock and stock change above.
                if (taskRes.ResData == null) throw new Exception(taskRes.ResMsg);
                _db.CommitTran();
            }
            catch (Exception ex) { _db.RollbackTran(); Microsoft.Extensions.Logging.LoggerExtensions.LogInformation(_logger, ex.ToString()); response.ResCode = ResponseStatusCodeEnum.InvalidOperation.GetHashCode(); response.ResMsg = ResponseStatusCodeEnum.InvalidOperation.GetDescription(); }
            return response;
        }

        public SRes<WCS_TaskInfo> CreateStockOutWcsTask(FJCreateStockOutWcsTaskRequest reqDto)
        {
            SRes<WCS_TaskInfo> sRes = new SRes<WCS_TaskInfo>();
            // The business type is stored as its description text, not as the enum value.
            var bussDsc = EnumExt.GetDescription(reqDto.BusType);
            var wcsTask = new WCS_TaskInfo()
            {
                Type = TaskType.OutStorage,
                Status = wms.dto.TaskStatus.WaitExec,
                Priority = 0,
                Device = "SRM" + reqDto.Tunnel,  //原设备编号
                AddrFrom = reqDto.CellNo,  //前置地址
                AddrTo = reqDto.EquCode, //目的地
                LastInteractionPoint = "",  //WMS交互路径(根据AddrFrom和AddrTo自动生成)
                BarCode = reqDto.ContGrpBarCode,  //组托码
                Floor = reqDto.Floor, //起始层
                Length = reqDto.Qty, //物料数量
                AddTime = DateTime.Now,
                StartTime = DateTime.Now,
                DocID = 0,   //单据ID
                PalletType = 1, //物料所载托盘类型
                ProdLine = 0, //生产线
                AddWho = "wms",
                WarehouseCode = reqDto.WarehouseCode,//所在平库
                Enabled = true,
                WorkBench = reqDto.WorkBench,
                Tunnel = reqDto.Tunnel,
                BusType = bussDsc
            };


            // The history copy is mapped before insert, so it gets its Id only after the live
            // insert returns one.
            var InWcstaskOld = _mapper.Map<WCS_TaskOld>(wcsTask);
            try
            {
                _db.BeginTran();
                // The live task is inserted first because its generated ID keys both the history
                // row and the detail row.
                var resd = _taskrepository.InsertReturnEntity(wcsTask);
                InWcstaskOld.Id = resd.ID;
                //确保新任务的id传入给_wcstaskoldrepository
                _wcstaskoldrepository.InsertableSplitTable(InWcstaskOld);
                // The detail row records the source cell as the task's first point and links to
                // the parent by the live task ID.
                var locsingleCell = new WCS_TaskDtl()
                {
                    ID = Guid.NewGuid(),
                    CurPoint = reqDto.CellNo,
                    AddTime = DateTime.Now,
                    AddWho = "wms",
                    Enabled = true,
                    ParentTaskCode = resd.ID,
                    Desc = reqDto.EquCode + "分拣空托盘组备料"
                };
                var resRi = _taskdetailrepository.InsertableSplitTable(locsingleCell);
                _db.CommitTran();
                // ResData is set only after commit; callers treat null ResData as failure.
                sRes.ResData = resd;
            }
            catch (Exception ex)
            {
                // On any error the three inserts roll back together, and the error is logged at
                // information level.
                _db.RollbackTran();
                sRes.ResCode = ResponseStatusCodeEnum.InvalidOperation.GetHashCode();
                sRes.ResMsg = ResponseStatusCodeEnum.InvalidOperation.GetDescription();
                Microsoft.Extensions.Logging.LoggerExtensions.LogInformation(_logger, "保存任务异常：" + ex.ToString());
            }
            return sRes;
        }
        public SRes CheckContinfo(string contBarCode, FJContainerType fjContainerType)
        {
            SRes response = new SRes();

            // GetSingle looks up the container by its exact barcode.
            BaseContinfo baseContinfo = _baseContinfo.GetSingle(x => x.ContBarCode == contBarCode);
            if (baseContinfo == null)
            {
                // An unknown barcode is registered on the spot, named after itself, enabled, typed
                // from the given container type, with WarehouseId 0.
                var newContrainner = new BaseContinfo()
                {
                    AddWho = "WMS",
                    AddTime = DateTime.Now,
                    ContBarCode = contBarCode,
                    Name = contBarCode,
                    TypeCode = fjContainerType.ToString(),
                    PrintQty = 1,
                    IsStop = 0,
                    WarehouseId = 0
                };
                if (!_baseContinfo.Insert(newContrainner))
                {
                    response.ResCode = ResponseStatusCodeEnum.InvalidOperation.GetHashCode();
                    response.ResMsg = "托盘初始化失败";
                    return response;
                }
            }
            else
            {
                // A known container passes only if it is not stopped.
                if (baseContinfo.IsStop != 0)
                {
                    response.ResCode = ResponseStatusCodeEnum.OperationConflict.GetHashCode();
                    response.ResMsg = "容器已停用";
                    return response;
                }
            }
            response.ResCode = ResponseStatusCodeEnum.Ok.GetHashCode();
            return response;
        }
        /// <summary>
        /// 流水表(只提供插入.每个库存业务事件要更新主库存难已查询) (分区表。月结表。包括物理分区)
        /// </summary>
        /// <param name="barlist"></param>
        public SRes CreateInvFlow(List<BillInvnow> barlist)
        {
            SRes response = new SRes();
            // Each inventory row becomes one flow row; the list is mapped as a whole and then each
            // row gets a new Id and the current time.
            List<BillInvflow> mapperlist = _mapper.Map<List<BillInvflow>>(barlist);
            foreach (var bill in mapperlist)
            {
                bill.AddTime = DateTime.Now;
                bill.Id = IdFactory.NewId();
            }
            // All rows go in with one range insert, and the method returns a default response
            // without checking the insert result.
            _billInvflow.InsertRange(mapperlist);
            return response;
        }
    }
}
