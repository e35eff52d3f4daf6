/*
 * Validates and carries out manual forced completion or cancellation of warehouse tasks, and
 * provides maintenance helpers for locations, task history, live tasks and stock rows.
 * CancelTaskVerify and CarryTaskInfo take the same request and look each task ID up in the split
 * history table. The first checks stock and location state per task type without changing
 * anything. The second calls CompleteTask or CancelTask per task, so a caller runs the verifier
 * first. Both stop at the first failing ID and return its error; tasks CarryTaskInfo already
 * handled stay handled. On success every method returns the SRes as constructed.
 */
using AutoMapper;
using SqlSugar;
using System;
using System.Collections.Generic;
using System.Linq;
using WCS.Entity.hj;
using wms.dataservice.IService;
using wms.dto;
using wms.dto.request.hj;
using wms.dto.request.hj.dto;
using wms.dto.request.share;
using wms.dto.response;
using wms.dto.response.hj;
using wms.service.IService;
using wms.sqlsugar;
using wms.sqlsugar.model.hj;
using wms.util.Ext;

namespace wms.service.Service
{
    public partial class HJService : IHJService
    {
        /// <summary>
        /// Read-only check. A task passes when its type-specific rule holds for request.State;
        /// types with no branch here pass with no stock lookup.
        /// </summary>
        public SRes CancelTaskVerify(wms.dto.request.hj.dto.CancelTaskRequest request)
        {
            SRes sRes = new SRes();
            // An empty list is rejected up front. A null list throws from Any() before any
            // response is built.
            if (!request.TaskNo.Any())
            {
                sRes.ResCode = ResponseStatusCodeEnum.BodyWmsTaskNoNull.GetHashCode();
                sRes.ResMsg = ResponseStatusCodeEnum.BodyWmsTaskNoNull.GetDescription();
                return sRes;
            }
            foreach (var item in request.TaskNo)
            {
                // SplitTable with Take(2) limits the search to two of the split history tables, so
                // a task stored only in another table is reported as missing. First() yields null
                // when nothing matches, which the next check depends on.
                var task = _wcstaskoldrepository.AsQueryable().Where(p => p.ID == item).SplitTable(tabs => tabs.Take(2)).First();
                if (task == null)
                {
                    sRes.ResCode = ResponseStatusCodeEnum.TaskIdNoExistsError.GetHashCode();
                    sRes.ResMsg = item + ResponseStatusCodeEnum.TaskIdNoExistsError.GetDescription();
                    return sRes;
                }
                if (task.Type == TaskType.件为入库)
                {
                    // Stock is matched by the task's container barcode. GetSingle expects at most
                    // one row per barcode.
                    var stock = _billInvnowrepository.GetSingle(p => p.ContGrpBarCode == task.BarCode);
                    if (stock == null)
                    {
                        sRes.ResCode = ResponseStatusCodeEnum.CodeIsNotExistsErrot.GetHashCode();
                        sRes.ResMsg = task.BarCode + ResponseStatusCodeEnum.CodeIsNotExistsErrot.GetDescription();
                        return sRes;
                    }
                    // Forced completion of this inbound type requires the stock to be exactly 已组盘,
                    // so stock in any other state is refused here.
                    if (request.State == HandleTaskTypeEnum.强制完成)
                    {
                        if (stock.InvStateCode != InvState.已组盘.ToString())
                        {
                            sRes.ResCode = ResponseStatusCodeEnum.IsNotStateErrot.GetHashCode();
                            sRes.ResMsg = stock.ContGrpBarCode + "不是已组盘状态，不允许完成";
                            return sRes;
                        }
                        if (stock.InvStateCode == InvState.已入库.ToString())
                        {
                            sRes.ResCode = ResponseStatusCodeEnum.HasBeenIntoTheWarehouse.GetHashCode();
                            sRes.ResMsg = stock.ContGrpBarCode + ResponseStatusCodeEnum.HasBeenIntoTheWarehouse.GetDescription();
                            return sRes;
                        }
                    }
                    else if (request.State == HandleTaskTypeEnum.强制取消)
                    {
                        // Cancellation is refused once the stock has reached 已入库, since the goods
                        // are already stored.
                        if (stock.InvStateCode == InvState.已入库.ToString())
                        {
                            sRes.ResCode = ResponseStatusCodeEnum.HasBeenIntoTheWarehouse.GetHashCode();
                            sRes.ResMsg = stock.ContGrpBarCode + ResponseStatusCodeEnum.HasBeenIntoTheWarehouse.GetDescription();
                            return sRes;
                        }
                    }
                }
                else if (task.Type == TaskType.托盘出库)
                {
                    var stock = _billInvnowrepository.GetSingle(p => p.ContGrpBarCode == task.BarCode);
                    if (stock == null)
                    {
                        sRes.ResCode = ResponseStatusCodeEnum.CodeIsNotExistsErrot.GetHashCode();
                        sRes.ResMsg = task.BarCode + ResponseStatusCodeEnum.CodeIsNotExistsErrot.GetDescription();
                        return sRes;
                    }
                    // Completing a pallet outbound requires the stock to still read 库存中. The
                    // message refers to an outbound state, but the code compares against 库存中.
                    if (request.State == HandleTaskTypeEnum.强制完成)
                    {
                        if (stock.InvStateCode != InvState.库存中.ToString())
                        {
                            sRes.ResCode = ResponseStatusCodeEnum.HasBeenIntoTheWarehouse.GetHashCode();
                            sRes.ResMsg = stock.ContGrpBarCode + "当前的组盘状态不是出库中，不允许完成";
                            return sRes;
                        }
                    }
                    else if (request.State == HandleTaskTypeEnum.强制取消)
                    {
                        // Cancellation needs a location row still holding this barcode. With no
                        // such row, the code reports that the stacker has already put the goods
                        // down, and cancelling is refused.
                        var location = _basewarecellrepository.GetSingle(p => p.ContGrpBarCode == stock.ContGrpBarCode);
                        if (location == null)
                        {
                            sRes.ResCode = ResponseStatusCodeEnum.ProcedureException.GetHashCode();
                            sRes.ResMsg = stock.ContGrpBarCode + ResponseStatusCodeEnum.ProcedureException.GetDescription() + "堆垛机已放货完成，不支持取消";
                            return sRes;
                        }
                        // Even with a location present, stock already marked 已出库 cannot be
                        // cancelled.
                        if (stock.InvStateCode == InvState.已出库.ToString())
                        {
                            sRes.ResCode = ResponseStatusCodeEnum.HasBeenIntoTheWarehouse.GetHashCode();
                            sRes.ResMsg = ResponseStatusCodeEnum.HasBeenIntoTheWarehouse.GetDescription();
                            return sRes;
                        }
                    }
                }
                else if (task.Type == TaskType.件码出库)
                {
                    var stock = _billInvnowrepository.GetSingle(p => p.ContGrpBarCode == task.BarCode);
                    if (stock == null)
                    {
                        sRes.ResCode = ResponseStatusCodeEnum.CodeIsNotExistsErrot.GetHashCode();
                        sRes.ResMsg = task.BarCode + ResponseStatusCodeEnum.CodeIsNotExistsErrot.GetDescription();
                        return sRes;
                    }
                    // Same state rules as the inbound branch: completion needs 已组盘 and
                    // cancellation is blocked at 已入库.
                    if (request.State == HandleTaskTypeEnum.强制完成)
                    {
                        if (stock.InvStateCode != InvState.已组盘.ToString())
                        {
                            sRes.ResCode = ResponseStatusCodeEnum.IsNotStateErrot.GetHashCode();
                            sRes.ResMsg = stock.ContGrpBarCode + "不是已组盘状态，不允许完成";
                            return sRes;
                        }
                        if (stock.InvStateCode == InvState.已入库.ToString())
                        {
                            sRes.ResCode = ResponseStatusCodeEnum.HasBeenIntoTheWarehouse.GetHashCode();
                            sRes.ResMsg = stock.ContGrpBarCode + ResponseStatusCodeEnum.HasBeenIntoTheWarehouse.GetDescription();
                            return sRes;
                        }
                    }
                    else if (request.State == HandleTaskTypeEnum.强制取消)
                    {
                        if (stock.InvStateCode == InvState.已入库.ToString())
                        {
                            sRes.ResCode = ResponseStatusCodeEnum.HasBeenIntoTheWarehouse.GetHashCode();
                            sRes.ResMsg = stock.ContGrpBarCode + ResponseStatusCodeEnum.HasBeenIntoTheWarehouse.GetDescription();
                            return sRes;
                        }
                    }
                }
                else if (task.Type == TaskType.托盘移库)
                {
                    var stock = _billInvnowrepository.GetSingle(p => p.ContGrpBarCode == task.BarCode);
                    if (stock == null)
                    {
                        sRes.ResCode = ResponseStatusCodeEnum.CodeIsNotExistsErrot.GetHashCode();
                        sRes.ResMsg = task.BarCode + ResponseStatusCodeEnum.CodeIsNotExistsErrot.GetDescription();
                        return sRes;
                    }
                    // A pallet move can be force-completed only when the stock reads 已入库.
                    // Cancelling a move is allowed whenever the stock row exists.
                    if (request.State == HandleTaskTypeEnum.强制完成)
                    {
                        if (stock.InvStateCode != InvState.已入库.ToString())
                        {
                            sRes.ResCode = ResponseStatusCodeEnum.IsNotStateErrot.GetHashCode();
                            sRes.ResMsg = stock.ContGrpBarCode + "移库任务组盘信息不是已入库，不允许完成";
                            return sRes;
                        }
                    }
                }
                else if (task.Type == TaskType.盘点)
                {
                    // Count tasks are skipped outright, with no stock or location check.
                    continue;
                }
            }
            return sRes;
        }

        /// <summary>
        /// Executes the request task by task using the same history lookup as CancelTaskVerify. It
        /// does not repeat the state checks, so calling it without the verifier skips them.
        /// </summary>
        public SRes CarryTaskInfo(wms.dto.request.hj.dto.CancelTaskRequest request)
        {
            SRes sRes = new SRes();
            if (!request.TaskNo.Any())
            {
                sRes.ResCode = ResponseStatusCodeEnum.BodyWmsTaskNoNull.GetHashCode();
                sRes.ResMsg = ResponseStatusCodeEnum.BodyWmsTaskNoNull.GetDescription();
                return sRes;
            }
            foreach (var item in request.TaskNo)
            {
                var task = _wcstaskoldrepository.AsQueryable().Where(p => p.ID == item).SplitTable(tabs => tabs.Take(2)).First();
                if (task == null)
                {
                    sRes.ResCode = ResponseStatusCodeEnum.TaskIdNoExistsError.GetHashCode();
                    sRes.ResMsg = item + ResponseStatusCodeEnum.TaskIdNoExistsError.GetDescription();
                    return sRes;
                }
                if (request.State == HandleTaskTypeEnum.强制完成)
                {
                    // WCSUpdateName marks the action as a manual completion. Memo fields are
                    // passed as empty strings.
                    var completeRes = CompleteTask(new CompleteTaskRequest()
                    {
                        TaskNum = task.ID,
                        OperationType = 2,
                        WCSUpdateName = "手动完成任务",
                        Memo1 = "",
                        Memo2 = ""
                    });
                    // Any non-success code from CompleteTask is replaced by ProcedureException
                    // plus the task ID, so the original code and message are not passed back.
                    if (((ResponseStatusCodeEnum)completeRes.ResCode) != ResponseStatusCodeEnum.Success)
                    {
                        sRes.ResCode = ResponseStatusCodeEnum.ProcedureException.GetHashCode();
                        sRes.ResMsg = task.ID + "任务完成" + ResponseStatusCodeEnum.ProcedureException.GetDescription();
                        return sRes;
                    }
                }
                // This is a separate if rather than else, but State can equal only one value, so
                // each task gets at most one of the two calls.
                if (request.State == HandleTaskTypeEnum.强制取消)
                {
                    // CancelTask takes the same CompleteTaskRequest shape, labelled as a manual
                    // cancellation.
                    var cancelRes = CancelTask(new CompleteTaskRequest()
                    {
                        TaskNum = task.ID,
                        OperationType = 2,
                        WCSUpdateName = "手动取消任务",
                        Memo1 = "",
                        Memo2 = ""
                    });
                    // Same pattern as completion: compares the int code with Success's hash code
                    // and wraps any failure as ProcedureException.
                    if (cancelRes.ResCode != ResponseStatusCodeEnum.Success.GetHashCode())
                    {
                        sRes.ResCode = ResponseStatusCodeEnum.ProcedureException.GetHashCode();
                        sRes.ResMsg = task.ID + "任务取消" + ResponseStatusCodeEnum.ProcedureException.GetDescription();
                        return sRes;
                    }
                }
            }
            return sRes;
        }

        public List<BaseWarecell> GetOutStateList()
        {
            // Selects locations in state 在出库 whose EditTime lies at least one hour in the past,
            // computed from the current local time.
            var list = _basewarecellrepository.GetList(p => p.StateNum == LocationState.在出库.GetHashCode() && int.Parse((DateTime.Now - p.EditTime).TotalHours.ToString("f2")) >= 1);
            return list;
        }

        public List<WCS_TaskOld> GetTaskHistoryByCode(List<string> codes)
        {
            // Returns every history row whose barcode appears in codes. An empty list gives an
            // empty result.
            var list = _wcstaskoldrepository.GetList(p => codes.Contains(p.BarCode)).ToList();
            return list;
        }

        /// <summary>
        /// Removes a task from the live task table and, only if that delete succeeds, marks its
        /// history row as cancelled.
        /// </summary>
        public SRes ForceCancelTask(WebErrorRequest request)
        {
            SRes sRes = new SRes();
            // A null or empty TaskNo fails with ProcedureException. A non-numeric TaskNo throws
            // from int.Parse instead of returning an error code.
            if (string.IsNullOrEmpty(request.TaskNo))
            {
                sRes.ResCode = ResponseStatusCodeEnum.ProcedureException.GetHashCode();
                sRes.ResMsg = ResponseStatusCodeEnum.ProcedureException.GetDescription();
                return sRes;
            }
            var task = _taskrepository.GetSingle(p => p.ID == int.Parse(request.TaskNo));
            if (task == null)
            {
                sRes.ResCode = ResponseStatusCodeEnum.TaskIdNoExistsError.GetHashCode();
                sRes.ResMsg = ResponseStatusCodeEnum.TaskIdNoExistsError.GetDescription();
                return sRes;
            }
            // When Delete returns false, no history update runs and sRes is still returned
            // unchanged.
            if (_taskrepository.Delete(p => p.ID == int.Parse(request.TaskNo)))
            {
                // Only the four listed columns are written. AddWho and EditWho are overwritten
                // with fixed values, and SplitTable with Take(1) limits the update to a single
                // split table.
                _wcstaskoldrepository.AsUpdateable(new WCS_TaskOld()
                {
                    Status = TaskStatus.任务已取消,
                    EditTime = DateTime.Now,
                    AddWho = "wms",
                    EditWho = "WCS"
                }).UpdateColumns(p => new { p.Status, p.EditTime, p.AddWho, p.EditWho }).Where(p => p.ID == task.ID).SplitTable(tabs => tabs.Take(1)).ExecuteCommand();
            }

            return sRes;
        }


        /// <summary>
        /// Deletes stock rows for a barcode. Duplicates are thinned one at a time, and the flow
        /// record changes only when the last row goes.
        /// </summary>
        public SRes DeleteStockInfo(DetailCodeRequest request)
        {
            SRes sRes = new SRes();
            // Sorting newest first makes First() below pick the most recently added row.
            var stock = _billInvnowrepository.AsQueryable().Where(p => p.ContGrpBarCode == request.Code).OrderBy(p=>p.AddTime,OrderByType.Desc).ToList();
            if (!stock.Any())
            {
                sRes.ResCode = ResponseStatusCodeEnum.CodeIsNotExistsErrot.GetHashCode();
                sRes.ResMsg = request.Code + ResponseStatusCodeEnum.CodeIsNotExistsErrot.GetDescription();
                return sRes;
            }
            // Example: rows added at 10:00 and 11:00 share a barcode. Only the 11:00 row is
            // deleted, the 10:00 row remains, and the flow table is not touched; a second call
            // then takes the else branch.
            if(stock.Count()>1){
                var stock1=stock.First();
                _billInvnowrepository.Delete(p=>p.Id==stock1.Id);
            }else{
                // With exactly one row, every stock row carrying its barcode is deleted.
                _billInvnowrepository.Delete(p => stock.Select(p => p.ContGrpBarCode).First() == p.ContGrpBarCode);
                // The newest flow record for the barcode, ordered by AddTime descending, is the
                // one marked.
                var flow=_billInvflow.AsQueryable().Where(p => stock.Select(p => p.ContGrpBarCode).First() == p.ContGrpBarCode).OrderByDescending(p=>p.AddTime).First();
                // That single flow row is set to 已删除 with an edit time and memo. Older flow rows
                // for the barcode keep their state.
                _billInvflow.UpdateSetColumnsTrue(p => new BillInvflow
                {
                    InvStateCode=InvState.已删除.ToString(),
                    EditTime=DateTime.Now,
                    Memo="异常处理库存"
                }, p => p.Id == flow.Id);
            }
            return sRes;
        }
    }
}
