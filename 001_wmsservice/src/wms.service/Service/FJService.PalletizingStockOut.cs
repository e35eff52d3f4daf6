/*
 * Turns full stacking groups in the ring warehouse into outbound WCS tasks, and checks a pallet
 * request before creating a SetPlate stock-in task. ApplyPalletizingStockOut and
 * CalculateOutBoundTasks both pick full cells joined to their inventory rows. For each cell they
 * mark the cell and its inventory as 出库中, write an inventory flow record and call
 * RingCreateStockOutWcsTask, all inside a _db transaction that is rolled back as a whole when a
 * cell fails. RingCreateStockOutWcsTask opens no transaction, so its task, old-task and detail
 * inserts join whatever transaction the caller has open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Microsoft.Extensions.Logging;
using SqlSugar;
using SqlSugar.Extensions;
using wms.dto;
using wms.dto.request;
using wms.dto.request.fj;
using wms.dto.response;
using wms.dto.Snow;
using wms.service.IService;
using wms.sqlsugar;
using wms.sqlsugar.model.fj;
using wms.util.Check;
using wms.util.Ext;
using WCS.Entity.fj;

namespace wms.service.Service
{
    public partial class FJService : IFJService
    {
        /// <summary>
        /// Releases one finished palletizing group of a warehouse. The group's HaveQty must equal
        /// the number of full cells tagged with its Id; the method then creates one outbound task
        /// per cell, trying the matching bom set groups in turn until one attempt commits. Failures
        /// are reported through the returned SRes codes rather than thrown.
        /// </summary>
        public SRes ApplyPalletizingStockOut(RingApplyPalletizingStockOutRequest req)
        {
            // Starts as OK, so if no bom set group matches the cells' materials the method returns
            // OK without changing any data.
            SRes res = new SRes()
            {
                ResCode = ResponseStatusCodeEnum.OK.GetHashCode(),
                ResMsg = ResponseStatusCodeEnum.OK.GetDescription()
            };
            var wareHouse = _basewarehouserepository.GetFirst(p => p.Code == req.WareHouseCode);
            if (wareHouse == null)
            {
                res.ResCode=ResponseStatusCodeEnum.CfWarehouseNotExists.GetHashCode();
                res.ResMsg=ResponseStatusCodeEnum.CfWarehouseNotExists.GetDescription();
                return res;
            }
            // The database query keeps unreleased groups that have stock. The in-memory Where then
            // keeps a group that is complete (HaveQty equal to HWCountQty) or was added more than
            // six hours ago, so a partial group is still released once it ages. Example: HaveQty
            // 8, HWCountQty 10, added 7 hours ago is picked; the same group at 2 hours is not.
            // Only the first match is handled per call.
            var ringPalletizingInfo = _billRingPalletizingInfo.GetList(x => x.WareHouseId == wareHouse.Id && x.HaveQty > 0 && !x.Out).ToList().Where(x => x.HaveQty ==x.HWCountQty||x.AddTime< DateTime.Now.AddHours(-6)).FirstOrDefault();
            if (ringPalletizingInfo == null)
            {
                res.ResCode = ResponseStatusCodeEnum.PalletizingBoxIsNull.GetHashCode();
                res.ResMsg = "无满跺码垛信息";
                return res;
            }
            // The inner join on the cell barcode drops any full cell without a BillInvnow row,
            // which feeds the count check below.
            var cells = _basewarecellrepository.Context.Queryable<BaseWarecell, BillInvnow>((loc, inv) => new object[]
            {
                JoinType.Inner,loc.ContGrpBarCode==inv.HWBarCode
            })
                .Where((loc, inv) => loc.WarehouseCode == req.WareHouseCode
                && loc.StateNum == FjLocationState.满
                && ringPalletizingInfo.Id == loc.GroupID)
                .Select((loc, inv) => new CellInfo { Id = loc.Id, ContGrpBarCode = loc.ContGrpBarCode, WarehouseId = loc.WarehouseId, WarehouseCode = loc.WarehouseCode, Code = loc.Code, Row = loc.Row, Col = loc.Col, Layer = loc.Layer, Depth = loc.Depth, EditTime = loc.EditTime,MatCode=inv.MatCode, SideNum = inv.SideNum, CLBarCode = inv.CLBarCode,XYNo=loc.XYNO }).ToList();
            // Every cell of the group must be full and joined to stock, or the whole request is
            // rejected. For example, HaveQty 6 with only 5 cells found returns
            // PalletizingBoxIsNull.
            if (ringPalletizingInfo.HaveQty != cells.Count())
            {
                res.ResCode = ResponseStatusCodeEnum.PalletizingBoxIsNull.GetHashCode();
                res.ResMsg = ResponseStatusCodeEnum.PalletizingBoxIsNull.GetDescription();
                return res;
            }
            try
            {
                var matCodes = cells.Select(x => x.MatCode).Distinct().ToList();
                // Bom set groups are matched by BomCode against the cells' distinct material
                // codes. Each one is a candidate whose ShortCode becomes the task's PalletType.
                var bomSetGrpList = _BillBomsetgrpRepository.GetList(x=> matCodes.Contains(x.BomCode));
                foreach (var doc in bomSetGrpList)
                {
                    var bomSetGrp= _BillBomsetgrpRepository.GetSingle(x => doc.Id==x.Id);

                    var settings = _billBomsetinfoRepository.GetList(x => x.BomSetHdrId == bomSetGrp.Id && x.IsEmpty == 0).OrderBy(x => x.XYNo.ObjToInt());
                    if (wareHouse.Code.Contains("S"))
                    {
                        settings = settings.OrderByDescending(x => x.XYNo.ObjToInt());
                    }
                    var ok = true;
                    if (ok)
                    {
                        var allCells = cells;
                        try
                        {
                            // One transaction covers the group flag and every cell of this
                            // attempt, so a failure on any cell leaves the group unreleased and
                            // its cells full.
                            _db.BeginTran();
                            // Once committed, Out keeps this group out of the lookup above on
                            // later calls.
                            _billRingPalletizingInfo.UpdateModelColumns(p => new BillRingPalletizingInfo { Out = true }, p => p.Id == ringPalletizingInfo.Id);
                            foreach (var cell in cells)
                            {
                                // The extra StateNum condition leaves a cell unchanged if it is no
                                // longer full since the query ran.
                                _basewarecellrepository.UpdateModelColumns(p => new BaseWarecell { StateNum = FjLocationState.出库中 }, p => p.Id == cell.Id && p.StateNum == FjLocationState.满);
                                // Inventory must match the barcode as both ContGrpBarCode and
                                // HWBarCode, and also the cell's row, column and layer. A miss
                                // rolls back and returns ContainerNotFound with the barcode
                                // appended.
                                var invNow = _billInvnowrepository.GetSingle(x => x.ContGrpBarCode == cell.ContGrpBarCode && x.HWBarCode == cell.ContGrpBarCode && x.PutCol == cell.Col && x.PutLayer == cell.Layer && x.PutRow == cell.Row);
                                if (invNow == null)
                                {
                                    _db.RollbackTran();
                                    res.ResCode = ResponseStatusCodeEnum.ContainerNotFound.GetHashCode();
                                    res.ResMsg = "未找到库存信息" + cell.ContGrpBarCode;
                                    return res;
                                }
                                _billInvnowrepository.UpdateModelColumns(p => new BillInvnow() { InvStateCode = InvState.出库中.ToString(), EditTime = DateTime.Now }, p => p.HWBarCode == cell.ContGrpBarCode);
                                // The flow record is mapped from the inventory row read before the
                                // update, so its state and time are set again here. It gets a
                                // fresh id so that each stock-out adds a new row.
                                BillInvflow inputStockInfo = _mapper.Map<BillInvflow>(invNow);
                                inputStockInfo.InvStateCode = InvState.出库中.ToString();
                                inputStockInfo.AddTime = DateTime.Now;
                                inputStockInfo.Id = IdFactory.NewId();
                                inputStockInfo.Memo = "出库码垛";
                                _billInvflow.Insert(inputStockInfo);
                                // ProdLine carries the cell's XYNo, and a value Convert.ToInt16
                                // cannot convert throws into the catch below. FullQty is the group
                                // size, and Floor is fixed at 2.
                                var resultTask=this.RingCreateStockOutWcsTask(new FJCreateStockOutWcsTaskRequest()
                                {
                                    ContGrpBarCode = cell.ContGrpBarCode,
                                    CellNo = cell.Code,
                                    MatCode = cell.MatCode,
                                    EquCode = req.EquCode,
                                    Floor = 2,
                                    ProdLine = Convert.ToInt16(cell.XYNo),
                                    PalletType = bomSetGrp.ShortCode,
                                    FullQty = (short)ringPalletizingInfo.HaveQty,
                                    Device=req.Device,
                                    WarehouseCode=cell.WarehouseCode,
                                    BusType = FJTaskBusType.码垛出库,
                                    GoodsType=invNow.Size
                                });
                                // A task failure rolls back everything this attempt wrote and
                                // returns the task's own code and message.
                                if (resultTask.ResCode != ResponseStatusCodeEnum.OK.GetHashCode())
                                {
                                    _db.RollbackTran();
                                    res = resultTask;
                                    return res;
                                }

                                // Reassigning cells does not affect the running foreach, which
                                // keeps enumerating the list it started with. Afterwards cells
                                // holds only the cells not yet processed.
                                cells = cells.Where(x => x.Id != cell.Id).ToList();
                            }
                            _db.CommitTran();
                            res.ResCode = ResponseStatusCodeEnum.OK.GetHashCode();
                            res.ResMsg = ResponseStatusCodeEnum.OK.GetDescription();
                            // Leaves the bom set loop after the first committed attempt, so later
                            // matching groups are not tried.
                            break;
                        }
                        catch (Exception ex)
                        {
                            _db.RollbackTran();
                            // Restores the full cell list before the next bom set group retries.
                            // The error set here is what the caller gets if no later group
                            // commits.
                            cells = allCells;
                            res.ResCode = ResponseStatusCodeEnum.ContainerNotFound.GetHashCode();
                            _logger.LogInformation(ex.ToString());
                            res.ResMsg = ex.Message;
                            continue;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches failures outside the per-group transaction, such as the bom set queries,
                // and reports them as ContainerNotFound with the exception message.
                res.ResCode = ResponseStatusCodeEnum.ContainerNotFound.GetHashCode();
                _logger.LogInformation(ex.ToString());
                res.ResMsg = ex.Message;
            }
            return res;
        }

        /// <summary>
        /// Plans outbound tasks for each warehouse whose code contains "R" by matching active docs
        /// against that warehouse's full cells. Each doc runs in its own transaction. Only cells
        /// from a committed doc are reserved in outCells, which keeps them from being offered to
        /// later docs of the same warehouse.
        /// </summary>
        public void CalculateOutBoundTasks()
        {
            var locList = _basewarecellrepository.Context.Queryable<BaseWarecell, BillInvnow>((loc, inv) => new object[]
            {
                JoinType.Inner,loc.ContGrpBarCode==inv.HWBarCode
            })
                .Where((loc, inv) => loc.WarehouseCode.Contains("R") && loc.StateNum == FjLocationState.满)
                .Select((loc, inv) => new CellInfo { Id = loc.Id, ContGrpBarCode = loc.ContGrpBarCode, WarehouseId = loc.WarehouseId, WarehouseCode = loc.WarehouseCode, Code = loc.Code, Col = loc.Col, Layer = loc.Layer, Depth = loc.Depth, MatCode = inv.MatCode }).ToList();
            var groupedByWarehouse = locList.GroupBy(x => x.WarehouseId);
            foreach (var wareCells in groupedByWarehouse)
            {
                // Ids of cells committed to an earlier doc of this warehouse; the list is rebuilt
                // for each warehouse.
                var outCells = new List<long>();
                var docList = _billdocrepository.GetList(x => x.IsStop == 0 && wareCells.Key == x.WarehouseId);
                foreach (var doc in docList)
                {
                    var bomSetGrp = _BillBomsetgrpRepository.GetSingle(x => doc.SetGrpCode == x.Code);
                    List<BillBomsetinfo> bomSetInfoList = _billBomsetinfoRepository.GetList(x => x.BomSetHdrId == bomSetGrp.Id);
                    var valid = true;
                    var matCodes = bomSetInfoList.Select(x => x.MatCode).ToList();
                    foreach (var matCode in matCodes)
                    {
                        // The check needs an exact count, not a minimum. For a set of 2 of A and 1
                        // of B, unreserved cells of 2 A and 1 B pass, while 3 A fail and the doc
                        // is skipped.
                        var count = wareCells.Count(x => matCode == x.MatCode && !outCells.Contains(x.Id));
                        if (count == bomSetInfoList.Count(x => x.MatCode == matCode))
                        {
                            continue;
                        }
                        else
                        {
                            valid = false;
                            break;
                        }
                    }
                    if (valid)
                    {
                        // qty numbers the doc's cells 1, 2, 3 and so on across all its materials
                        // and is sent as ProdLine.
                        short qty = 1;
                        var docCells = new List<long>();
                        try
                        {
                            _db.BeginTran();
                            foreach (var matCode in matCodes)
                            {
                                var cellCount = bomSetInfoList.Count(x => x.MatCode == matCode);
                                // For each material, the first cellCount unreserved cells are
                                // taken in column, then layer, then depth order.
                                foreach (var cell in wareCells.Where(x => x.MatCode == matCode && !outCells.Contains(x.Id)).OrderBy(x => x.Col).ThenBy(x => x.Layer).ThenBy(x => x.Depth).Take(cellCount))
                                {
                                    _basewarecellrepository.UpdateModelColumns(p => new BaseWarecell { StateNum = FjLocationState.出库中 }, p => p.Id == cell.Id);
                                    var invNow = _billInvnowrepository.GetSingle(x => x.ContGrpBarCode == cell.ContGrpBarCode);
                                    _billInvnowrepository.UpdateModelColumns(p => new BillInvnow() { InvStateCode = InvState.出库中.ToString(), EditTime = DateTime.Now }, p => p.HWBarCode == cell.ContGrpBarCode);
                                    BillInvflow inputStockInfo = _mapper.Map<BillInvflow>(invNow);
                                    inputStockInfo.InvStateCode = InvState.出库中.ToString();
                                    inputStockInfo.AddTime = DateTime.Now;
                                    inputStockInfo.Id = IdFactory.NewId();
                                    _billInvflow.Insert(inputStockInfo);
                                    var resultTask = RingCreateStockOutWcsTask(new FJCreateStockOutWcsTaskRequest()
                                    {
                                        ContGrpBarCode = cell.ContGrpBarCode,
                                        CellNo = cell.Code,
                                        EquCode = "",
                                        Floor = 2,
                                        ProdLine = qty,
                                        WarehouseCode = cell.WarehouseCode,
                                        BusType = FJTaskBusType.码垛出库
                                    });
                                    // Throwing sends a task failure to the catch, which rolls back
                                    // this doc's changes. The doc's cells stay out of outCells and
                                    // remain available to later docs.
                                    if (resultTask.ResCode != ResponseStatusCodeEnum.OK.GetHashCode()) throw new Exception(resultTask.ResMsg);
                                    docCells.Add(cell.Id);
                                    qty++;
                                }
                            }
                            _db.CommitTran();
                            // Reserves cells only after the commit succeeds, so a rolled-back doc
                            // never blocks its cells.
                            outCells.AddRange(docCells);
                        }
                        catch (Exception ex)
                        {
                            _db.RollbackTran();
                            _logger.LogInformation(ex.ToString());
                            continue;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Builds an Out task in Init status that moves the barcode from CellNo to EquCode. It
        /// writes the task, a copy in the old-task table and one detail row. On any exception it
        /// logs and returns FJTaskUploadError; since it opens no transaction, partial inserts are
        /// undone only by a caller's rollback.
        /// </summary>
        public SRes<WCS_TaskInfo> RingCreateStockOutWcsTask(FJCreateStockOutWcsTaskRequest reqDto)
        {
            SRes<WCS_TaskInfo> res = new SRes<WCS_TaskInfo>();
            // BusType is stored as its description text, not as the enum value.
            string taskType = reqDto.BusType.GetDescription();
            WCS_TaskInfo wcstask = new WCS_TaskInfo()
            {
                Type = TaskType.Out,
                Status = TaskStatus.Init,
                Priority = 0,
                Device = reqDto.Device,
                SrmStation = reqDto.EquCode,
                AddrFrom = reqDto.CellNo,
                AddrTo = reqDto.EquCode,
                LastInteractionPoint = "",
                BarCode = reqDto.ContGrpBarCode,
                Floor = reqDto.Floor,
                Length = reqDto.Qty,
                AddTime = DateTime.Now,
                DocID = 0,
                PalletType = reqDto.PalletType,
                ProdLine = reqDto.ProdLine,
                FullQty = reqDto.FullQty,
                AddWho = "WMS",
                WarehouseCode = reqDto.WarehouseCode,
                Enabled = true,
                WorkBench=reqDto.WorkBench,
                GoodsType = reqDto.GoodsType,
                BusType = taskType,
            };
            // The old-task copy is mapped before the insert and takes the generated ID afterwards,
            // so both rows share one ID.
            WCS_TaskOld oldTask = _mapper.Map<WCS_TaskOld>(wcstask);
            try
            {
                var result = _taskrepository.InsertReturnEntity(wcstask);
                oldTask.Id = result.ID;
                _wcstaskoldrepository.InsertableSplitTable(oldTask);
                // The detail row links to the inserted task through ParentTaskCode and starts at
                // the source cell.
                WCS_TaskDtl taskDtl = new WCS_TaskDtl()
                {
                    ID = Guid.NewGuid(),
                    CurPoint = reqDto.CellNo,
                    AddTime = DateTime.Now,
                    AddWho = "wms",
                    Enabled = true,
                    ParentTaskCode = result.ID,
                    Desc = reqDto.EquCode + "环形库码垛出库"
                };
                _taskdetailrepository.InsertableSplitTable(taskDtl);

                // On success only ResData and ResCode are set; ResMsg stays at its default.
                res.ResData = result;
                res.ResCode = ResponseStatusCodeEnum.OK.GetHashCode();
            }
            catch (Exception ex)
            {
                res.ResCode = ResponseStatusCodeEnum.FJTaskUploadError.GetHashCode();
                res.ResMsg = ResponseStatusCodeEnum.FJTaskUploadError.GetDescription();
                _logger.LogInformation("保存任务异常：" + ex.ToString());
                return res;
            }

            return res;
        }
        #region 垛盘优化
        /// <summary>
        /// Accepts only the 超敏垛盘出库 bus type. It then runs the warehouse, full-pallet container and
        /// unfinished-task checks in that order, returns the first non-OK result, and finally
        /// creates a SetPlate stock-in task starting at StartLoc.
        /// </summary>
        public SRes GroupTask(FJBuildEmptyPalletsStockDto reqDto)
        {
            SRes res = new SRes();
            if (reqDto.BusType != FJTaskBusType.超敏垛盘出库)
            {
                res.ResCode = ResponseStatusCodeEnum.TaskTypeIdError.GetHashCode();
                res.ResMsg = "指令类型" + reqDto.BusType.ToString() + ResponseStatusCodeEnum.TaskTypeIdError.GetDescription();
                return res;
            }
            else
            {
                // Each check's result is mapped into CopperLineResponse and assigned to res, so on
                // success the method returns the last check's mapped result.
                res = _mapper.Map<CopperLineResponse>(CheckWareCode(reqDto.WareCode));
                if (res.ResCode != ResponseStatusCodeEnum.OK.GetHashCode())
                {
                    return res;
                }
                res = _mapper.Map<CopperLineResponse>(CheckContinfo(reqDto.PalletCode, FJContainerType.满盘));
                if (res.ResCode != ResponseStatusCodeEnum.OK.GetHashCode())
                {
                    return res;
                }
                res = _mapper.Map<CopperLineResponse>(CheckNoFinishTask(reqDto.PalletCode));
                if (res.ResCode != ResponseStatusCodeEnum.OK.GetHashCode())
                {
                    return res;
                }
                FJCreateStockInWcsTaskRequest createStockInWcsTaskRequest = new FJCreateStockInWcsTaskRequest()
                {
                    BusType = reqDto.BusType.GetDescription(),
                    ContGrpBarCode = reqDto.PalletCode,
                    Qty = reqDto.PalletNum.ObjToDecimal(),
                    EquCode = reqDto.StartLoc,
                    WarehouseCode = reqDto.WareCode,
                    Floor = reqDto.Floor,
                    Type = TaskType.SetPlate
                };
                var resultTask = CreateStockInWcsTask(createStockInWcsTaskRequest);
                // Compares against the literal 200 rather than the enum value. A failing task
                // copies its code and message into res.
                if (resultTask.ResCode != 200)
                {
                    res.ResCode = resultTask.ResCode;
                    res.ResMsg = resultTask.ResMsg;
                    return res;
                }
                return res;
            }
        }
        #endregion
    }
}
