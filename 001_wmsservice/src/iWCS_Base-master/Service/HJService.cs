/*
 * Completes a warehouse task by its number and updates the inventory, storage-cell, flow and push
 * records according to the task's type. CompleteTask looks the task up in the split tables of old
 * tasks, then branches. Inbound and direct-access tasks confirm printed pallet inventory into the
 * target cell. Real outbound tasks delete the pallet's inventory and free the source cell. Move
 * tasks shift the pallet's binding and put position from one cell to another. Each branch makes
 * its writes inside one _db transaction and rolls it back on an exception, so a failure leaves the
 * tables unchanged and only switches the response to an error.
 */
using AutoMapper;
using HslCommunication;
using HslCommunication.LogNet;
using HslCommunication.WebSocket;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Snowflake.Core;
using SqlSugar;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.DirectoryServices;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Claims;
using WCS.Entity.dto.Arm.RequestInfo;
using WCS.Entity.dto.Arm.ResponseInfo;
using WCS.Entity.dto.hj.response;
using WCS.Entity.dto.Scan.RequestInfo;
using WCS.Entity.dto.Shutter;
using WCS.Entity.hj;
using wms.dataservice.Repository.hj;
using wms.dto;
using wms.dto.Config;
using wms.dto.redisModel;
using wms.dto.Request;
using wms.dto.request;
using wms.dto.request.account;
using wms.dto.request.hj;
using wms.dto.request.share;
using wms.dto.response;
using wms.service.IService;
using wms.sqlsugar.model;
using wms.sqlsugar.model.hj;
using wms.util;
using wms.util.Check;
using wms.util.Ext;
using wms.util.Utils;

namespace wms.service.Service
{
    public partial class HJService : IHJService
    {
        #region 完成码垛盘点扫码后台任务
        /// <summary>
        /// 完成码垛盘点扫码后台任务
        /// </summary>
        /// <returns></returns>
        public SRes<int> CompleteTask(CompleteTaskRequest reqDto)
        {
            // The response starts as a success carrying the requested task number. Failure paths
            // below overwrite only ResCode and ResMsg, so ResData echoes the task number either
            // way.
            SRes<int> res = new SRes<int>()
            {
                ResCode = ResponseStatusCodeEnum.GetSuccess.GetHashCode(),
                ResMsg = ResponseStatusCodeEnum.GetSuccess.GetDescription(),
                ResData = reqDto.TaskNum
            };
            // SplitTable with Take(3) limits the query to the first three split tables, so a task
            // stored only in any other split table is reported as not found.
            WCS_TaskOld task = _wcstaskoldrepository.AsQueryable().SplitTable(tabs =>tabs.Take(3)).Where(p => p.ID == reqDto.TaskNum).First();
            if (task == null)
            {
                // Not-found response: the message is the task number followed by the status
                // description.
                res.ResCode = ResponseStatusCodeEnum.TaskNoTask.GetHashCode();
                res.ResMsg = reqDto.TaskNum + ResponseStatusCodeEnum.TaskNoTask.GetDescription();
            }
            else if (task.Type == TaskType.Inbound)
            {
                try
                {

                    // The warehouse is read only to fill WarehouseId and WarehouseCode on the push
                    // records built further down.
                    BaseWarehouse warehouse = _basewarehouserepository.GetSingle(p => p.Code == task.WarehouseCode);
                    // One printed row of the pallet is used for the pallet-level values: document
                    // number, group id, group type and the back or surplus flags. If no printed
                    // row exists, nothing is written and an error is returned.
                    BillInvnow stock = _billInvnowrepository.GetFirst(p => p.ContGrpBarCode == task.BarCode && p.InvStateCode == InvState.Print.ToString());
                    if (stock == null)
                    {
                        res.ResCode = ResponseStatusCodeEnum.NotFindInvnowInfo.GetHashCode();
                        res.ResMsg = $"{task.BarCode}没有已组盘的信息";
                    }
                    else
                    {
                        _db.BeginTran();
                        // AddrTo is read as "row-col-layer". For example, "3-12-2" gives row 3,
                        // col 12 and layer 2. A value with fewer parts or non-numeric parts throws
                        // here, after BeginTran, and the catch rolls back and returns an error.
                        int row = int.Parse(task.AddrTo.Split('-')[0]);
                        int col = int.Parse(task.AddrTo.Split('-')[1]);
                        int layer = int.Parse(task.AddrTo.Split('-')[2]);
                        // Every printed row for this barcode is moved to Confirm, not only the row
                        // in stock. Each row also gets the put position and the first-in time.
                        _billInvnowrepository.UpdateModelColumns(p => new BillInvnow() {
                            InvStateCode = InvState.Confirm.ToString(),
                            PutRow=row,
                            PutCol=col,
                            PutLayer=layer,
                            OneInTime=DateTime.Now,
                            EditTime = DateTime.Now
                        }, p => p.ContGrpBarCode == task.BarCode && p.InvStateCode == InvState.Print.ToString());
                        // The target cell is marked full and bound to the pallet's group id and
                        // barcode.
                        _basewarecellrepository.UpdateModelColumns(p => new BaseWarecell { StateNum = LocationState.Full.GetHashCode(), 
                            ContGrpBarCode = stock.ContGrpBarCode, 
                            ContGrpId = stock.ContGrpId, 
                            EditTime = DateTime.Now }
                            , p => p.Code == task.AddrTo);
                        // The rows are re-read by Confirm state so that the list holds the rows
                        // just updated. The new Ids and AddTime are set only on these in-memory
                        // objects, so each mapped flow row gets a fresh key. The inventory rows in
                        // the database keep their ids.
                        List<BillInvnow> billinvnowlist = _billInvnowrepository.GetList(p => p.ContGrpBarCode == task.BarCode && p.InvStateCode == InvState.Confirm.ToString());
                        foreach (BillInvnow item in billinvnowlist)
                        {
                            item.Id = IdFactory.NewId();
                            item.AddTime = DateTime.Now;
                        }
                        _billInvflow.InsertRange(_mapper.Map<List<BillInvflow>>(billinvnowlist));
                        List<BillPushinfo> pushinfolist = new List<BillPushinfo>();
                        // Choosing the feedback type: Back takes precedence over Surplus, and
                        // Stock is the default. A pallet with both IsBack and IsSurplus set is
                        // pushed as Back.
                        string typeCode = FackbeekType.Stock.ToString();
                        if (stock.IsBack) {
                            typeCode = FackbeekType.Back.ToString();
                        } else if(stock.IsSurplus)
                        {
                            typeCode= FackbeekType.Surplus.ToString();
                        }
                        
                        foreach (BillInvnow item in billinvnowlist)
                        {
                            // One push record is built per confirmed row. Pallet fields come from
                            // stock, material and weights come from each row, the cell id is left
                            // at 0 with the cell code taken from AddrTo, and each record gets its
                            // own GUID request number.
                            pushinfolist.Add(new BillPushinfo
                            {
                                DocsNo = stock.ExecDocsNo,
                                TypeCode = typeCode,
                                RFIDBarCode = stock.ContGrpBarCode,
                                HWBarCode = stock.ContGrpBarCode,
                                CLBarCode = item.CLBarCode,
                                WarehouseId = warehouse.Id,
                                WarehouseCode = warehouse.Code,
                                WareCellId=0,
                                WareCellCode= task.AddrTo,
                                MatId = item.MatId,
                                MatCode = item.MatCode,
                                MatName = item.MatName,
                                TolWQty = item.TolWQty,
                                NetWQty = item.NetWQty,
                                TareWQty = item.TareWQty,
                                ReqNo = Guid.NewGuid().ToString()
                            });
                        }
                        // Push records are saved only for hardware-type pallets. For other group
                        // types the built list is discarded.
                        if (stock.ContGrpType == ContGrpType.Hardware.GetHashCode())
                        {
                            _billPushinforepository.InsertRange(pushinfolist);
                        }
                        // The commit happens only after the inventory, cell, flow and push writes
                        // all succeed.
                        _db.CommitTran();
                    }
                }
                catch (Exception ex)
                {
                    // The rollback undoes any of the writes above. The error message carries the
                    // task id, and the exception is logged at information level.
                    _db.RollbackTran();
                    res.ResCode = ResponseStatusCodeEnum.GetError.GetHashCode();
                    res.ResMsg = task.ID + "完成任务异常";
                    _logger.LogInformation("完成任务异常" + ex.ToString());
                }
            }
            else if (task.Type == TaskType.OutboundReal)
            {
                // Real outbound works on every row of the pallet in Outbound state. An empty
                // result returns before any transaction starts.
                List<BillInvnow> stocklist = _billInvnowrepository.GetList(p => p.ContGrpBarCode == task.BarCode && p.InvStateCode == InvState.Outbound.ToString());
                if (stocklist == null || !stocklist.Any())
                {
                    res.ResCode = ResponseStatusCodeEnum.NotFindInvnowInfo.GetHashCode();
                    res.ResMsg = reqDto.TaskNum + ResponseStatusCodeEnum.NotFindInvnowInfo.GetDescription();
                    return res;
                }
                // The flow rows are mapped from the inventory rows before those rows are deleted.
                // Each gets a new id, the Out state and a completion memo.
                List<BillInvflow> flowlist = _mapper.Map<List<BillInvflow>>(stocklist);
                foreach (BillInvflow item in flowlist)
                {
                    item.Id = IdFactory.NewId();
                    item.InvStateCode = InvState.Out.ToString();
                    item.AddTime = DateTime.Now;
                    item.Memo = "任务完成";
                }
                try
                {
                    _db.BeginTran();
                    // Rows are deleted by the ids of the rows just read, so Outbound rows added
                    // after the read stay in place.
                    _billInvnowrepository.Delete(p => stocklist.Select(e => e.Id).ToList().Contains(p.Id));
                    // The pallet's initial-inventory rows are removed by barcode.
                    _billInvinitrepository.Delete(p => p.ContGrpBarCode == task.BarCode);
                    // The source cell is freed only if it is still in Outbound state and bound to
                    // this pallet's group id, which is taken from the first flow row. A cell in
                    // any other state is left as it is.
                    _basewarecellrepository.UpdateModelColumns(p => new BaseWarecell { StateNum = LocationState.NoQty.GetHashCode(),ContGrpBarCode="",ContGrpId=0, EditTime = DateTime.Now }, p => p.StateNum == LocationState.Outbound.GetHashCode() && p.ContGrpId==flowlist.First().ContGrpId && p.Code == task.AddrFrom);
                    _billInvflow.InsertRange(flowlist);

                    _db.CommitTran();
                }
                catch (Exception ex)
                {
                    // The rollback restores the deleted inventory and initial rows, and the cell,
                    // as one unit.
                    _db.RollbackTran();
                    _logger.LogInformation(ex.ToString());
                    res.ResCode = ResponseStatusCodeEnum.GetError.GetHashCode();
                    res.ResMsg = task.ID + "完成任务异常";
                }
            }
            #region 移库
            else if (task.Type == TaskType.Move)
            {
                // The source cell's group id and barcode are captured before the transaction,
                // because the next update clears them on that same cell.
                BaseWarecell fromcell = _basewarecellrepository.GetFirst(p => p.Code == task.AddrFrom);
                long? grcontid = fromcell.ContGrpId;
                string grcontcode = fromcell.ContGrpBarCode;
                string fromcellno = fromcell.Code;
                string tocellno = task.AddrTo;
                try
                {
                    _db.BeginTran();
                    // Order matters: the source is cleared first, then the target is filled with
                    // the captured binding.
                    _basewarecellrepository.UpdateModelColumns(p => new BaseWarecell { StateNum = LocationState.NoQty.GetHashCode(), ContGrpBarCode = "", ContGrpId = 0, EditTime = DateTime.Now }, p => p.Code == fromcellno);
                    _basewarecellrepository.UpdateModelColumns(p => new BaseWarecell { StateNum = LocationState.Full.GetHashCode(), ContGrpBarCode = grcontcode, ContGrpId = grcontid, EditTime = DateTime.Now }, p => p.Code == tocellno);
                    // tocellno is parsed the same way as AddrTo, in "row-col-layer" form.
                    int row = int.Parse(tocellno.Split('-')[0]);
                    int col = int.Parse(tocellno.Split('-')[1]);
                    int layer = int.Parse(tocellno.Split('-')[2]);
                    // The put position is updated on every confirmed row of the moved group, keyed
                    // by group id only.
                    _billInvnowrepository.UpdateModelColumns(p => new BillInvnow() { PutRow = row, PutCol = col, PutLayer = layer },p => p.ContGrpId==grcontid && p.InvStateCode==InvState.Confirm.ToString());
                    // Only the first matching confirmed row is written to the flow, as a single
                    // record. Its memo names the pallet and the from and to cells.
                    BillInvnow moveinvnow = _billInvnowrepository.GetFirst(p => p.ContGrpId == grcontid && p.ContGrpBarCode==grcontcode && p.InvStateCode == InvState.Confirm.ToString());
                    BillInvflow moveflow = _mapper.Map<BillInvflow>(moveinvnow);
                    moveflow.Id = IdFactory.NewId();
                    moveflow.AddTime = DateTime.Now;
                    moveflow.Memo = $"{ grcontcode}移库({fromcellno}至{tocellno})";
                    _billInvflow.Insert(moveflow);
                    _db.CommitTran();
                }
                catch(Exception ex)
                {
                    // On failure both cell updates and the position change are rolled back
                    // together.
                    _db.RollbackTran();
                    res.ResCode = ResponseStatusCodeEnum.GetError.GetHashCode();
                    res.ResMsg = task.ID + "完成任务异常";
                    _logger.LogInformation("完成任务异常" + ex.ToString());
                }
            }
            #endregion
            #region 直接入库
            else if (task.Type == TaskType.Access)
            {
                try
                {
                    // Direct access repeats the inbound steps: confirm the printed rows, fill the
                    // cell, write the flow, and push for hardware pallets.
                    BaseWarehouse warehouse = _basewarehouserepository.GetSingle(p => p.Code == task.WarehouseCode);
                    BillInvnow stock = _billInvnowrepository.GetFirst(p => p.ContGrpBarCode == task.BarCode && p.InvStateCode == InvState.Print.ToString());
                    if (stock == null)
                    {
                        res.ResCode = ResponseStatusCodeEnum.NotFindInvnowInfo.GetHashCode();
                        res.ResMsg = $"{task.BarCode}没有已组盘的信息";
                    }
                    else
                    {
                        _db.BeginTran();
                        // AddrTo must again be "row-col-layer". A parse failure throws inside the
                        // transaction and is rolled back by the catch.
                        int row = int.Parse(task.AddrTo.Split('-')[0]);
                        int col = int.Parse(task.AddrTo.Split('-')[1]);
                        int layer = int.Parse(task.AddrTo.Split('-')[2]);
                        _billInvnowrepository.UpdateModelColumns(p => new BillInvnow()
                        {
                            InvStateCode = InvState.Confirm.ToString(),
                            PutRow = row,
                            PutCol = col,
                            PutLayer = layer,
                            OneInTime = DateTime.Now,
                            EditTime = DateTime.Now
                        }, p => p.ContGrpBarCode == task.BarCode && p.InvStateCode == InvState.Print.ToString());
                        _basewarecellrepository.UpdateModelColumns(p => new BaseWarecell
                        {
                            StateNum = LocationState.Full.GetHashCode(),
                            ContGrpBarCode = stock.ContGrpBarCode,
                            ContGrpId = stock.ContGrpId,
                            EditTime = DateTime.Now
                        }
                            , p => p.Code == task.AddrTo);
                        // The confirmed rows are re-read and given fresh in-memory ids so that
                        // each flow row gets a new key.
                        List<BillInvnow> billinvnowlist = _billInvnowrepository.GetList(p => p.ContGrpBarCode == task.BarCode && p.InvStateCode == InvState.Confirm.ToString());
                        foreach (BillInvnow item in billinvnowlist)
                        {
                            item.Id = IdFactory.NewId();
                            item.AddTime = DateTime.Now;
                        }
                        _billInvflow.InsertRange(_mapper.Map<List<BillInvflow>>(billinvnowlist));
                        List<BillPushinfo> pushinfolist = new List<BillPushinfo>();
                        foreach (BillInvnow item in billinvnowlist)
                        {
                            // Unlike inbound, every push record here uses the Stock feedback type,
                            // whatever the pallet's back or surplus flags are.
                            pushinfolist.Add(new BillPushinfo
                            {
                                DocsNo = stock.ExecDocsNo,
                                TypeCode = FackbeekType.Stock.ToString(),
                                RFIDBarCode = stock.ContGrpBarCode,
                                HWBarCode = stock.ContGrpBarCode,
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
                        // Push records are persisted only for hardware pallets, as in the inbound
                        // branch.
                        if (stock.ContGrpType == ContGrpType.Hardware.GetHashCode())
                        {
                            _billPushinforepository.InsertRange(pushinfolist);
                        }
                        _db.CommitTran();
                    }
                }
                catch(Exception ex)
                {
                    _db.RollbackTran();
                    res.ResCode = ResponseStatusCodeEnum.GetError.GetHashCode();
                    res.ResMsg = task.ID + "完成任务异常";
                    _logger.LogInformation("完成任务异常" + ex.ToString());
                }
            }
            #endregion
            // A task of any other type reaches this point unchanged, so it is reported as a
            // success with no writes.
            return res;
        }
        #endregion
    }
}
