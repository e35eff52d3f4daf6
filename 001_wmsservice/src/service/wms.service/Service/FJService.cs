/*
 * Completes a warehouse task given its task number. It finds the task in the split task tables,
 * then branches on the task type to change stock rows (BillInvnow), storage cells (BaseWarecell)
 * and inventory flow rows (BillInvflow). Some branches also queue feedback push rows
 * (BillPushinfo). Each branch that writes opens a transaction on _db, commits at the end and rolls
 * back in its catch. The same SRes carries the task number back in every case, and only a caught
 * exception changes its code from OK.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using CSRedis;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using SqlSugar;
using wms.dto;
using wms.dto.request;
using wms.dto.request.share;
using wms.dto.response;
using wms.dto.response.share;
using wms.service.IService;
using wms.service.IService.share;
using wms.sqlsugar;
using wms.sqlsugar.model;
using wms.sqlsugar.model.fj;
using wms.util;
using wms.util.Check;
using wms.util.Ext;
using WCS.Entity.fj;

namespace wms.service.Service
{
    public partial class FJService:IFJService
    {
        /// <summary>
        /// 入库完结
        /// </summary>
        /// <param name="reqDto"></param>
        /// <returns></returns>
        public SRes<int> CompleteTask(CompleteTaskRequest reqDto)
        {
            // The response starts as success with the requested task number. Early exits such as a
            // missing task or a wrong stock state only replace ResMsg, so a rejected completion
            // still returns the OK code with an explanatory message.
            var result = new SRes<int>()
            {
                ResCode = ResponseStatusCodeEnum.OK.GetHashCode(),
                ResMsg = ResponseStatusCodeEnum.OK.GetDescription(),
                ResData = reqDto.TaskNum
            };
            //入库
            //1.获取任务 ok
            var task = _wcstaskoldrepository.AsQueryable().SplitTable(tabs => tabs.Take(3)).Where(p=>p.Id==reqDto.TaskNum).First();
            // The lookup only searches three of the split task tables, so a task held only in
            // other tables is reported here as not found.
            if (task==null)
            {
                // Not found: the message is the task number followed by the NotNo description, and
                // ResCode stays OK.
                result.ResMsg = reqDto.TaskNum + ResponseStatusCodeEnum.NotNo.GetDescription();
                return result;
            }
            
            //2.修改库存

            switch (task.Type)
            {

                    case TaskType.InStock:
                        #region 入库任务

                        // Shelving after an inbound move: the stock row matched by container or HW
                        // barcode moves from 待上架 to 正常 and gets its position, the target cell is
                        // locked and flow rows are written, all in one transaction.
                        try
                        {
                            //1.数据验证
                            var stock = _billInvnowrepository.GetFirst(p => p.ContGrpBarCode == task.BarCode || p.HWBarCode==task.BarCode);
                            // No stock row for either barcode means nothing is changed and the OK
                            // code is returned with a message.
                            if (stock == null)
                            {
                                result.ResMsg = task.BarCode+"没有库存信息";
                                return result;
                            }
                            // The cell is found through the stock's container barcode and
                            // warehouse, and is used only for the repeat check below.
                            var basewarecell = _basewarecellrepository.GetFirst(x=> x.ContGrpBarCode==stock.ContGrpBarCode && x.WarehouseId==stock.WarehouseId);
                            // A stock row already 正常 whose cell is already locked means this task
                            // was completed before. Returning the untouched OK result lets a
                            // repeated call pass without writing a second set of flow rows.
                            if (stock.InvStateCode==InvState.正常.ToString() && basewarecell.StateNum==FjLocationState.锁定)
                            {
                                return result;
                            }
                            // Any state other than 待上架, for example 出库锁, rejects the call. States
                            // are compared as the enum name text, because that text is what the
                            // stock rows store.
                            if (stock.InvStateCode != InvState.待上架.ToString()) ///数据库存储的为中文
                            {
                                result.ResMsg = task.BarCode+"库存状态错误"+stock.InvStateCode;
                                return result;
                            }
                            // The warehouse is resolved from the task's code, and its Id scopes
                            // both updates below.
                            var warehouse = _basewarehouserepository.GetSingle(p => p.Code == task.WarehouseCode);

                            //3.修改贷位状态
                            _db.BeginTran();
                            //row-col-layer 拆分出来写到站台
                            int row = int.Parse(task.AddrTo.Split('-')[0]);
                            // AddrTo must be "row-col-layer". For example "3-12-2" gives row 3,
                            // col 12, layer 2. A non-numeric part or fewer than three parts throws
                            // inside the try, which rolls back the open transaction.
                            int col = int.Parse(task.AddrTo.Split('-')[1]);
                            int layer = int.Parse(task.AddrTo.Split('-')[2]);
                            //1-更新库存信息
                            _billInvnowrepository.UpdateModelColumns(p => new BillInvnow()
                            {
                               
                                WarehouseId = warehouse.Id,
                                InvStateCode = InvState.正常.ToString(),
                                PutRow = row,
                                PutCol = col,
                                PutLayer = layer,
                                OneInTime = DateTime.Now,
                                EditTime = DateTime.Now
                            }, p => (p.ContGrpBarCode == task.BarCode || p.HWBarCode == task.BarCode) && p.InvStateCode == InvState.待上架.ToString());
                            // The cell whose code equals AddrTo in this warehouse is locked and
                            // stamped with the stock's HW barcode as its container barcode. The
                            // OutStock branch stamps ContGrpBarCode instead.
                            _basewarecellrepository.UpdateModelColumns(p=>new BaseWarecell()
                            {
                                StateNum=FjLocationState.锁定,
                                ContGrpBarCode=stock.HWBarCode,
                                ContGrpId = stock.ContGrpId,
                                EditTime = DateTime.Now
                            },p=>p.Code==task.AddrTo && p.WarehouseId==warehouse.Id);
                            //2-添加流水
                            var model = _billInvnowrepository.GetList(p => (p.ContGrpBarCode == task.BarCode || p.HWBarCode == task.BarCode) && p.InvStateCode == InvState.正常.ToString());
                            // Rows are re-read after the update, so the flow rows hold the new
                            // state and position. Any rows that were already 正常 with the same
                            // barcode are read as well. New Ids and AddTime are set only on these
                            // in-memory objects, so the inventory rows keep their own keys and the
                            // flow rows get fresh ones.
                            foreach (var it in model)
                            {
                                it.Id = IdFactory.NewId();
                                it.AddTime = DateTime.Now;
                            }
                            ;
                            // AutoMapper copies each stock row into a flow row, which is inserted
                            // inside the same transaction as the updates.
                            _billInvflow.InsertRange(_mapper.Map<List<BillInvflow>>(model));
                            _db.CommitTran();

                            // This break leaves the switch directly after the commit. The break
                            // after the catch is reached only when an exception was handled.
                            break;
                        }
                        catch (Exception e)
                        {
                            // Any failure rolls back every write in this branch: a parse error, a
                            // missing warehouse or cell, or a database error. ResCode then
                            // switches to the system-exception code, and the exception is logged
                            // at information level.
                            _db.RollbackTran();
                            result.ResMsg = task.Id + "完成任务异常";
                            result.ResCode = ResponseStatusCodeEnum.InsystemThrodException.GetHashCode();
                            _logger.LogInformation("完成任务异常"+e);
                        }

                        break;
                        #endregion
                    // Same shelving steps as InStock, but with no repeat check. The stock row must
                    // already be 待上架, and feedback push rows are also prepared.
                    case TaskType.OutStock:
                        #region 出库任务
                        try
                        {
                            //1.数据验证
                            var stock = _billInvnowrepository.GetFirst(p => (p.ContGrpBarCode == task.BarCode || p.HWBarCode == task.BarCode) && p.InvStateCode==InvState.待上架.ToString());
                            // No 待上架 stock row for the barcode means an OK code with a message and
                            // no changes.
                            if (stock == null)
                            {
                                result.ResMsg = task.BarCode+"没有已组盘的信息";
                                return result;
                            }
                            //货位及物料查询
                            var warehouse = _basewarehouserepository.GetSingle(p => p.Code == task.WarehouseCode );

                            //2.修改贷位状态
                            _db.BeginTran();
                            //row-col-layer
                            int row = int.Parse(task.AddrTo.Split('-')[0]);
                            // AddrTo is split the same way as in the inbound branch, and a bad
                            // format lands in the catch.
                            int col = int.Parse(task.AddrTo.Split('-')[1]);
                            int layer = int.Parse(task.AddrTo.Split('-')[2]);
                            //1-更新库存
                            _billInvnowrepository.UpdateModelColumns(p => new BillInvnow()
                            {                                
                                InvStateCode = InvState.正常.ToString(),
                                WarehouseId = warehouse.Id,
                                PutRow = row,
                                PutCol = col,
                                PutLayer = layer,
                                OneInTime = DateTime.Now,
                                EditTime = DateTime.Now
                            },p=>(p.ContGrpBarCode==task.BarCode || p.HWBarCode == task.BarCode) && p.InvStateCode==InvState.待上架.ToString());

                            // Here the locked cell takes the stock's container barcode
                            // (ContGrpBarCode), not its HW barcode.
                            _basewarecellrepository.UpdateModelColumns(p => new BaseWarecell()
                            {
                                StateNum = FjLocationState.锁定,
                                ContGrpBarCode = stock.ContGrpBarCode,
                                ContGrpId = stock.ContGrpId,
                                EditTime = DateTime.Now
                            }, p => p.Code == task.AddrTo && p.WarehouseId == warehouse.Id);
                            //2-添加流水
                            var model = _billInvnowrepository.GetList(p => (p.ContGrpBarCode == task.BarCode || p.HWBarCode == task.BarCode) && p.InvStateCode == InvState.正常.ToString());
                            // As above, fresh Ids and AddTime go only to the in-memory copies
                            // before they become flow rows.
                            foreach (var it in model)
                            {
                                it.Id = IdFactory.NewId();
                                it.AddTime = DateTime.Now;
                            }
                            _billInvflow.InsertRange(_mapper.Map<List<BillInvflow>>(model));
                            //3-准备反馈数据
                            var type = fjFackbeekType.入库完成.ToString();
                            // One push row per flow row, typed 入库完成. Document number and barcodes
                            // come from the first matched stock row, while material and weights
                            // come from each item. Each push row gets its own GUID as ReqNo.
                            var pushlist = new List<BillPushinfo>();
                            foreach (var item in model)
                            {
                                pushlist.Add(new BillPushinfo()
                                {
                                    DocsNo = stock.ExecDocsNo,
                                    TypeCode = type,
                                    RFIDBarCode = stock.ContGrpBarCode,
                                    HWBarCode = stock.HWBarCode,
                                    CLBarCode = item.CLBarCode,
                                    WarehouseId = warehouse.Id,
                                    WarehouseCode = warehouse.Code,
                                    WareCellId = 0,
                                    WareCellCode = task.AddrTo,
                                    MatId = item.MatId,
                                    MatCode = item.MatCode,
                                    MatName = item.MatName,
                                    TolWQty = item.TolWQty,
                                    NetWQty = item.NetWQty,
                                    TareWQty = item.TareWQty,
                                    ReqNo = Guid.NewGuid().ToString()
                                });
                            }
                            // Only a 红坯盘 container group queues the feedback. For other types the
                            // list is dropped, and the stock and flow changes are still committed.
                            if (stock.ContGrpType == FJContGrpType.红坯盘)
                            {
                                _billPushinforepository.InsertRange(pushlist);
                            }
                            _db.CommitTran();
                        }
                        catch (Exception e)
                        {
                            // Rollback covers the stock, cell, flow and push writes made so far in
                            // this branch.
                            _db.RollbackTran();
                            result.ResMsg = task.Id + "完成任务异常";
                            result.ResCode = ResponseStatusCodeEnum.InsystemThrodException.GetHashCode();
                            _logger.LogInformation("完成任务异常"+e);
                        }

                        break;
                        #endregion
                    // Idle return: stock rows for the barcode in 出库锁 or 待上架 state are removed, the
                    // source cell is freed, 已出库 flow rows are written and feedback may be queued.
                    // This is done only for AS warehouses.
                    case TaskType.空闲原单退库:
                        #region 空闲原单退库
                        //1.数据验证
                        var stocklist = _billInvnowrepository.GetList(p => (p.ContGrpBarCode == task.BarCode || p.HWBarCode == task.BarCode) && (p.InvStateCode==InvState.出库锁.ToString() || p.InvStateCode==InvState.待上架.ToString()));
                        // A null or empty list returns the NotBillInv message with the OK code,
                        // and no transaction has been opened yet.
                        if (stocklist==null || !stocklist.Any())
                        {
                            result.ResMsg = reqDto.TaskNum + ResponseStatusCodeEnum.NotBillInv.GetDescription();
                            return result;
                        }
                        //2-修改库存
                        var invflows = _mapper.Map<List<BillInvflow>>(stocklist);
                        // Flow rows are built from the stock snapshot before the transaction and
                        // before the rows are deleted. Each is marked 已出库 with a task-complete
                        // memo and gets a fresh Id and AddTime.
                        foreach (var it in invflows)
                        {
                            it.Id = IdFactory.NewId();
                            it.InvStateCode = InvState.已出库.ToString();
                            it.AddTime = DateTime.Now;
                            it.Memo = "任务完成";
                        }                           
                        try
                        {
                            _db.BeginTran();
                            // The warehouse comes from the first stock row, and its type decides
                            // how the whole list is handled.
                            var warehouse = _basewarehouserepository.GetSingle(x => x.Id == stocklist.First().WarehouseId);
                            switch (warehouse.TypeNum)
                            {
                                case FjLocationType.AS:
                                    // Each delete matches rows whose key is in a list built from
                                    // stocklist. Stock is matched by Id, init rows by HW barcode
                                    // and by container barcode, and spool transfer rows where
                                    // ConBarCode equals an HW barcode.
                                    _billInvnowrepository.Delete(p => stocklist.Select(x => x.Id).ToList().Contains(p.Id));
                                    _billInvinitrepository.Delete(p => stocklist.Select(x => x.HWBarCode).ToList().Contains(p.HWBarCode));
                                    _billInvinitrepository.Delete(p => stocklist.Select(x => x.ContGrpBarCode).ToList().Contains(p.ContGrpBarCode));
                                    _billSpoolTransrepository.Delete(p => stocklist.Select(x => x.HWBarCode).ToList().Contains(p.ConBarCode));
                                    // Frees cells with state number 4 that hold the task barcode
                                    // and whose code contains AddrFrom. Contains is a substring
                                    // match, so AddrFrom "1-2-1" also matches the codes "11-2-1"
                                    // and "1-2-10".
                                    _basewarecellrepository.UpdateModelColumns(p => new BaseWarecell()
                                    {
                                        StateNum = FjLocationState.空闲,
                                        ContGrpBarCode = "",
                                        ContGrpId = 0,
                                        EditTime = DateTime.Now
                                    }, p => (int)p.StateNum == 4 && p.ContGrpBarCode == task.BarCode && p.Code.Contains(task.AddrFrom) && p.WarehouseCode == task.WarehouseCode);
                                    // The prepared 已出库 flow rows are inserted only in the AS
                                    // branch, after the deletes.
                                    _billInvflow.InsertRange(invflows);

                                    //step1                        准备数据
                                    var type = fjFackbeekType.空闲退库成功.ToString();
                                    // One push row per removed stock row, typed 空闲退库成功, with
                                    // WareCellCode set to the task's AddrTo.
                                    var pushlist = new List<BillPushinfo>();
                                    foreach (var item in stocklist)
                                    {
                                        pushlist.Add(new BillPushinfo()
                                        {
                                            DocsNo = item.ExecDocsNo,
                                            TypeCode = type,
                                            RFIDBarCode = item.ContGrpBarCode,
                                            HWBarCode = item.HWBarCode,
                                            CLBarCode = item.CLBarCode,
                                            WarehouseId = warehouse.Id,
                                            WarehouseCode = warehouse.Code,
                                            WareCellId = 0,
                                            WareCellCode = task.AddrTo,
                                            MatId = item.MatId,
                                            MatCode = item.MatCode,
                                            MatName = item.MatName,
                                            TolWQty = item.TolWQty,
                                            NetWQty = item.NetWQty,
                                            TareWQty = item.TareWQty,
                                            ReqNo = Guid.NewGuid().ToString()
                                        });
                                    }
                                    // The feedback gate uses only the first stock row's container
                                    // group type.
                                    if (stocklist.First().ContGrpType==FJContGrpType.红坯盘)
                                    {
                                        _billPushinforepository.InsertRange(pushlist);
                                    }
                                    _db.CommitTran();
                                    break;
                                // The other warehouse types roll back the open transaction without
                                // writing. ResCode stays OK, and 专属货位平库 also leaves ResMsg
                                // unchanged.
                                case FjLocationType.专属货位平库:
                                    _db.RollbackTran();
                                    break;
                                case FjLocationType.平库:
                                    _db.RollbackTran();
                                    result.ResMsg = task.Id + "没有平库";
                                    break;
                                case FjLocationType.虚拟库:
                                    _db.RollbackTran();
                                    result.ResMsg = task.Id + "没有虚拟库";
                                    break;
                                default:
                                    // An unknown warehouse type throws inside the try. The catch
                                    // then rolls back, logs and sets the exception code.
                                    throw new ArgumentOutOfRangeException();
                            }
                        }
                        catch (Exception e)
                        {
                            // Rollback undoes any deletes, cell updates and inserts from the AS
                            // branch.
                            _db.RollbackTran();
                            _logger.LogInformation(e.ToString());
                            result.ResMsg = task.Id + "完成任务异常";
                            result.ResCode = ResponseStatusCodeEnum.InsystemThrodException.GetHashCode();
                        }

                        break;
                        #endregion
                    // Move: the container group in the source cell is transferred to the target
                    // cell, stock coordinates are updated and one flow row is logged.
                    case TaskType.Move:
                        #region 移库
                        // The source cell is read outside the try, and its container group id and
                        // barcode are copied to locals. The source cell is cleared first in the
                        // transaction, so the target cell and stock updates must use these copied
                        // values.
                        var fromcell = _basewarecellrepository.GetFirst(p => p.Code == task.AddrFrom && task.WarehouseCode==p.WarehouseCode);
                        var ContGrpId = fromcell.ContGrpId;
                        var ContGrpBarCode = fromcell.ContGrpBarCode;
                        var fromcellno = fromcell.Code;
                        var tocellno = task.AddrTo;
                        try
                        {
                            _db.BeginTran();
                            // The source cell becomes 空闲 with an empty barcode and group id 0.
                            _basewarecellrepository.UpdateModelColumns(p => new BaseWarecell()
                            {
                                StateNum = FjLocationState.空闲,
                                ContGrpBarCode = "",
                                ContGrpId = 0,
                                EditTime = DateTime.Now
                            }, p => p.Code == fromcellno && p.WarehouseCode==task.WarehouseCode);
                            // The target cell, matched by AddrTo in the same warehouse, is locked
                            // with the copied container group.
                            _basewarecellrepository.UpdateModelColumns(p => new BaseWarecell()
                            {
                                StateNum = FjLocationState.锁定,
                                ContGrpBarCode = ContGrpBarCode,
                                ContGrpId = ContGrpId,
                                EditTime = DateTime.Now
                            }, p => p.Code == tocellno && p.WarehouseCode==task.WarehouseCode);


                            // The target code is split as "row-col-layer". For example "2-7-4"
                            // gives row 2, col 7, layer 4.
                            int row = int.Parse(tocellno.Split('-')[0]);
                            int col = int.Parse(tocellno.Split('-')[1]);
                            int layer = int.Parse(tocellno.Split('-')[2]);
                            // Every 正常 stock row of the container group gets the new coordinates.
                            // EditTime is not touched by this update.
                            _billInvnowrepository.UpdateModelColumns(p => new BillInvnow()
                            {
                                PutRow = row,
                                PutCol = col,
                                PutLayer = layer,
                            }, p => p.ContGrpId == ContGrpId && p.InvStateCode== InvState.正常.ToString());

                            // One flow row is written from the first 正常 stock row matching both
                            // the group id and the barcode, however many rows the group has.
                            var invnow = _billInvnowrepository.GetFirst(p => p.ContGrpId == ContGrpId && p.ContGrpBarCode == ContGrpBarCode && p.InvStateCode == InvState.正常.ToString());
                            var invflow = _mapper.Map<BillInvflow>(invnow);
                            invflow.Id = IdFactory.NewId();
                            invflow.AddTime = DateTime.Now;
                            // For example, barcode "C1" moved from "1-2-1" to "1-4-1" gives the
                            // memo "C1移库(1-2-1至1-4-1)".
                            invflow.Memo = ContGrpBarCode + "移库(" + fromcellno + "至" + tocellno + ")";
                            _billInvflow.Insert(invflow);
                            _db.CommitTran();
                        }
                        catch (Exception e)
                        {
                            // Rollback restores both cells and the stock coordinates if any step
                            // fails.
                            _db.RollbackTran();
                            result.ResMsg = task.Id + "完成任务异常";
                            result.ResCode = ResponseStatusCodeEnum.InsystemThrodException.GetHashCode();
                            _logger.LogInformation("完成任务异常" + e);
                        }

                            break;
                        #endregion
                    // Locked inbound and outbound tasks change nothing and return the OK result.
                    case TaskType.InStockLocked:
                        break;
                    case TaskType.OutStockLocked:
                        break;
                default:
                        // Any task type not listed returns the NotTaskType message with the OK
                        // code.
                        result.ResMsg = reqDto.TaskNum + ResponseStatusCodeEnum.NotTaskType.GetDescription();
                        return result;
                }


            // Reached after each handled case. ResCode is OK unless a branch caught an exception,
            // and ResMsg holds any message set along the way.
            return result;

        }
    }
}
