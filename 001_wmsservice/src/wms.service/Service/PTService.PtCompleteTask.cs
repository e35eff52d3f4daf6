/*
 * Completes a task by looking it up by number and branching on its type: inbound, outbound or
 * relocation. Each branch changes current-stock rows and warehouse location rows, and appends
 * inventory flow records, inside one _db transaction. Inbound also queues push records. The
 * response starts as success and is changed only when data is missing or an exception is caught. A
 * task type outside the three handled ones returns the untouched success response.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using wms.sqlsugar.model.pt;
using wms.util.Check;
using wms.util.Ext;
using SqlSugar;
using Microsoft.Extensions.Logging;
using wms.dto;
using wms.dto.request.share;
using wms.dto.response;
using wms.service.IService;

namespace wms.service.Service
{
    public partial class PTService: IPTService
    {
        #region 小车完成任务
        /// <summary>
        /// 完成任务
        /// </summary>
        /// <param name="reqDto">任务单号</param>
        /// <returns></returns>
        public SRes<int> PtCompleteTask(CompleteTaskRequest reqDto)
        {
            // GetHashCode on the enum yields its underlying integer, which is used as the response
            // code. ResData always echoes the requested task number, including on failure.
            SRes<int> sRes = new SRes<int>
            {
                ResData = reqDto.TaskNum,
                ResCode = ResponseStatusCodeEnum.success.GetHashCode(),
                ResMsg = ResponseStatusCodeEnum.success.GetDescription()
            };
            // 获取任务信息
            ptWCS_TaskOld task = _ptwcsTaskold.AsQueryable().Where(p => p.ID == reqDto.TaskNum).SplitTable(tabs => tabs.Take(1)).First();
            // The lookup above is limited to one split table by Take(1), so a task stored only in
            // another split table is reported here as not existing.
            if (task == null)
            {
                sRes.ResCode = ResponseStatusCodeEnum.taskDoesNotExist.GetHashCode();
                sRes.ResMsg = reqDto.TaskNum + ResponseStatusCodeEnum.taskDoesNotExist.GetDescription();
                return sRes;
            }
            // Each branch keeps its own status codes and messages; no branch returns early, so
            // control always reaches the single return at the end.
            if (task.Type == TaskType.入库任务)
            {
                try
                {
                    //添加收货明细、库存
                    //获取仓库信息
                    var baseware = _baseWareHouserepository.GetSingle(p => p.Code == task.WarehouseCode);
                    //获取组盘的库存信息
                    var stock = _ptbillInvnow.GetFirst(p => p.ContGrpBarCode == task.BarCode && p.InvStateCode == InvState.已组盘.ToString());
                    // No transaction has been opened yet on this path, so the error response needs
                    // no rollback.
                    if (stock == null)
                    {
                        sRes.ResCode = ResponseStatusCodeEnum.groupContainersIsNull.GetHashCode();
                        sRes.ResMsg = task.BarCode + "没有已组盘的信息";
                    }
                    else
                    {
                        // AddrTo is split on '-' into row, column and layer. For example, "3-12-2"
                        // gives row 3, column 12 and layer 2. A non-numeric part or fewer than
                        // three parts throws, which is caught below and rolls the transaction
                        // back.
                        _db.BeginTran();
                        //货位解析
                        int row = Int32.Parse(task.AddrTo.Split('-')[0]);
                        int col = Int32.Parse(task.AddrTo.Split('-')[1]);
                        int layer = Int32.Parse(task.AddrTo.Split('-')[2]);

                        // The filter still matches the old grouped state, so every grouped row of
                        // this container moves to the in-progress inbound state. The rows also get
                        // the parsed position and the locked execution state.
                        _ptbillInvnow.UpdateModelColumns(p => new ptBillInvnow()
                        {
                            InvStateCode = InvState.入库中.ToString(),
                            PutRow = row,
                            PutCol = col,
                            PutLayer = layer,
                            OneInTime = DateTime.Now,
                            EditTime = DateTime.Now,
                            ExecStateCode = InvLockState.已锁定.ToString(),
                        }, p => p.ContGrpBarCode == task.BarCode && p.InvStateCode == InvState.已组盘.ToString());
                        // Initial-stock rows are removed by the container barcode of the grouped
                        // stock found above.
                        _ptbillInvinit.Delete(p => p.ContGrpBarCode == stock.ContGrpBarCode);
                        //更新储位状态
                        _baseWareLocationrepository.UpdateModelColumns(p => new ptBaseWareLocation()
                        {
                            StateNum = LocationState.货位锁定.GetHashCode(),
                            ContGrpBarCode = stock.ContGrpBarCode,
                            ContGrpId = stock.ContGrpId,
                            EditTime = DateTime.Now,
                        }, p => p.Code == task.AddrTo);
                        //添加入库明细
                        List<ptBillInvnow> invnowList = _ptbillInvnow.GetList(p => p.ContGrpBarCode == task.BarCode && p.InvStateCode == InvState.入库中.ToString());
                        // The rows are re-read in their new in-progress state. Their Id and
                        // AddTime are replaced only in memory, so the mapped flow records get
                        // fresh keys while the stock rows themselves are not written back.
                        foreach (ptBillInvnow invnow in invnowList)
                        {
                            invnow.Id = IdFactory.NewId();
                            invnow.AddTime = DateTime.Now;
                        }
                        _ptBillInvFlow.InsertRange(_mapper.Map<List<ptBillInvFlow>>(invnowList));

                        //添加推送表
                        List<ptBillPushinfo> pushinfo = new List<ptBillPushinfo>();
                        string type = "";
                        // The push type stays an empty string unless the business type equals the
                        // description of the return-to-warehouse shelving value.
                        if (task.BusType == PtTaskBusType.返仓上架.GetDescription())
                        {
                            type = PtFackbeekType.ERP收货入库.ToString();
                        }
                        foreach (ptBillInvnow inv in invnowList)
                        {
                            // One push record is made per inventory row. Document, RFID and
                            // container barcodes come from the first grouped row, material fields
                            // come from each row, and every record gets its own GUID request
                            // number.
                            pushinfo.Add(new ptBillPushinfo
                            {
                                DocsNo = stock.InDocsNo,
                                TypeCode = type,
                                RFIDBarCode = stock.ContGrpBarCode,
                                HWBarCode = stock.RodBarCode,
                                CLBarCode = inv.CLBarCode,
                                WarehouseId = baseware.Id,
                                WarehouseCode = baseware.Code,
                                WareCellId = 0,
                                WareCellCode = task.AddrTo,
                                MatId = inv.MatId,
                                MatCode = inv.MatCode,
                                MatName = inv.MatName,
                                ReqNo = Guid.NewGuid().ToString(),//推送编号
                            });
                        }
                        _ptbillPushinfo.InsertRange(pushinfo);
                        // Commit happens only after the stock, location, flow and push writes have
                        // all succeeded.
                        _db.CommitTran();
                    }

                }
                catch (Exception ex)
                {
                    // The rollback undoes every write made since BeginTran. The failure is logged
                    // at information level.
                    _db.RollbackTran();
                    sRes.ResCode = ResponseStatusCodeEnum.completeError.GetHashCode();
                    sRes.ResMsg = task.ID + "完成任务异常";
                    _logger.LogInformation("完成任务异常" + ex.ToString());
                }
            }
            else if (task.Type == TaskType.出库任务)
            {
                //获取出库回告的库存
                var stocklist = _ptbillInvnow.GetList(p => p.ContGrpBarCode == task.BarCode && p.InvStateCode == InvState.出库回告.ToString());
                // Only rows whose state is outbound-reported are handled; an empty result returns
                // the group-containers error without opening a transaction.
                if (stocklist == null||!stocklist.Any())
                {
                    sRes.ResCode = ResponseStatusCodeEnum.groupContainersIsNull.GetHashCode();
                    sRes.ResMsg = reqDto.TaskNum + ResponseStatusCodeEnum.groupContainersIsNull.GetDescription();
                }
                else
                {
                    //添加流水表
                    List<ptBillInvFlow> flowlist = _mapper.Map<List<ptBillInvFlow>>(stocklist);
                    // The flow copies are built before the transaction opens. Each gets a new Id,
                    // the outbound-complete state and a fixed memo, while the stock rows they came
                    // from are deleted below.
                    foreach (ptBillInvFlow flow in flowlist)
                    {
                        flow.Id = IdFactory.NewId();
                        flow.InvStateCode = InvState.出库完成.ToString();
                        flow.AddTime = DateTime.Now;
                        flow.Memo= "任务完成";
                    }
                    try
                    {
                        _db.BeginTran();
                        // Deletion is by the Ids of the rows read above, so rows of the same
                        // container in other states are kept.
                        _ptbillInvnow.Delete(p => stocklist.Select(p => p.Id).ToList().Contains(p.Id));
                        // The location reset that follows clears only the source location
                        // (AddrFrom) that is still in the outbound-task state and holds the
                        // ContGrpId of the first flow record. A location that fails any of these
                        // conditions is left unchanged.
                        _ptbillInvinit.Delete(p => p.ContGrpBarCode == task.BarCode);
                        //更新储位信息
                        _baseWareLocationrepository.UpdateModelColumns(p => new ptBaseWareLocation()
                        {
                            StateNum = LocationState.空货位.GetHashCode(),
                            ContGrpBarCode="",
                            ContGrpId=0,
                            EditTime = DateTime.Now,
                        }, p => p.StateNum == LocationState.出库任务中.GetHashCode()&&p.ContGrpId== flowlist.First().ContGrpId && p.Code == task.AddrFrom);
                        
                        //添加流水
                        _ptBillInvFlow.InsertRange(flowlist);
                        // The flow records are inserted last, so they are committed together with
                        // the stock deletion and the location reset.
                        _db.CommitTran();
                    }
                    catch (Exception ex) 
                    {
                        // A rollback here restores the deleted stock rows and the location state.
                        _db.RollbackTran();
                        _logger.LogInformation(ex.ToString());
                        sRes.ResCode = ResponseStatusCodeEnum.completeError.GetHashCode();
                        sRes.ResMsg = task.ID + "完成任务异常";
                    }
                    
                }
            }
            else if (task.Type == TaskType.移库任务)
            {
                //实时更新
                var currentStock = _baseWareLocationrepository.GetFirst(p => p.Code == task.AddrFrom);

                // The container id and barcode come from the source location row, not from the
                // task, and are read before the transaction begins.
                long? Contgrpid = currentStock.ContGrpId;
                string contGridCode = currentStock.ContGrpBarCode;
                string formCellno = currentStock.Code;
                string toCellno = task.AddrTo;
                try
                {
                    // The source location is emptied and the target location is locked with the
                    // same container, both in one transaction, so neither change remains without
                    // the other.
                    _db.BeginTran();
                    //修改移出储位状态
                    _baseWareLocationrepository.UpdateModelColumns(p => new ptBaseWareLocation()
                    {
                        StateNum = LocationState.空货位.GetHashCode(),
                        ContGrpBarCode = "",
                        ContGrpId = 0,
                        EditTime = DateTime.Now,
                    }, p => p.Code == formCellno);
                    //修改移入储位状态
                    _baseWareLocationrepository.UpdateModelColumns(p => new ptBaseWareLocation()
                    {
                        StateNum = LocationState.货位锁定.GetHashCode(),
                        ContGrpBarCode = contGridCode,
                        ContGrpId = Contgrpid,
                        EditTime = DateTime.Now,
                    }, p => p.Code == toCellno);

                    //修改库存位置
                    int row = Int32.Parse(toCellno.Split('-')[0]);
                    // The target code is parsed like the inbound address. For example, "1-5-3"
                    // gives row 1, column 5 and layer 3.
                    int col = Int32.Parse(toCellno.Split('-')[1]);
                    int layer = Int32.Parse(toCellno.Split('-')[2]);
                    // Only stock rows of this container that are still in the in-progress inbound
                    // state get the new position.
                    _ptbillInvnow.UpdateModelColumns(
                        p => new ptBillInvnow()
                        {
                            PutRow = row,
                            PutCol = col,
                            PutLayer = layer,
                        }, p => p.ContGrpId == Contgrpid && p.InvStateCode == InvState.入库中.ToString());
                    //添加流水
                    ptBillInvnow invnow=_ptbillInvnow.GetFirst(p => p.ContGrpId == Contgrpid&&p.ContGrpBarCode==contGridCode && p.InvStateCode == InvState.入库中.ToString());
                    // A single flow record is made from the first matching stock row. For example,
                    // container "C1" moving from "1-2-3" to "1-5-3" gives the memo
                    // "C1移库(1-2-3至1-5-3)".
                    ptBillInvFlow invFlow = _mapper.Map<ptBillInvFlow>(invnow);
                    invFlow.Id = IdFactory.NewId();
                    invFlow.AddTime = DateTime.Now;
                    invFlow.Memo = contGridCode + "移库"+"("+formCellno+"至"+toCellno+")";
                    _ptBillInvFlow.Insert(invFlow);
                    _db.CommitTran();
                }
                catch (Exception ex)
                {
                    // The rollback restores both location rows and the stock positions changed in
                    // this branch.
                    _db.RollbackTran();
                    sRes.ResCode = ResponseStatusCodeEnum.completeError.GetHashCode();
                    sRes.ResMsg = task.ID + "完成任务异常";
                    _logger.LogInformation("完成任务异常" + ex.ToString());
                }
            }


            // The response carries the success values set at the start unless a branch replaced
            // the code and message.
            return sRes;
        }
        #endregion
    }
}
