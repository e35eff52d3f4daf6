/*
 * Implements warehouse service operations: cancelling a WCS task against current stock, paging
 * document and stock-detail lists, and manually completing a document. CancelTask loads the task,
 * then branches on its type. It changes the current-inventory, flow and ware-cell tables inside
 * one _db transaction and rolls back if anything throws. Each method reports through an SRes
 * status code and message. FinishDocument returns that result as a camel-case string instead of
 * the object.
 */
using AutoMapper;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using SqlSugar;
using SqlSugar.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using wms.dataservice.IDataSetvice;
using wms.dto;
using wms.dto.request.Cache;
using wms.dto.request.hj.dto;
using wms.dto.request.hj.dto.ReportResponse;
using wms.dto.request.share;
using wms.dto.response;
using wms.dto.web;
using wms.service.IService;
using wms.sqlsugar;
using wms.sqlsugar.model;
using wms.sqlsugar.model.hj;
using wms.util;
using wms.util.Ext;
using WCS.Entity.hj;

namespace wms.service.Service
{
    public partial class HJService : IHJService
    {
        /// <summary>
        /// 取消任务
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public SRes CancelTask(CompleteTaskRequest request)
        {
            SRes res = new SRes();
            // GetHashCode on an enum returns its underlying integer, so ResCode holds the numeric
            // Success value; every later failure branch overwrites both fields.
            res.ResCode = ResponseStatusCodeEnum.Success.GetHashCode();
            res.ResMsg = ResponseStatusCodeEnum.Success.GetDescription();
            // Only the first split table that SqlSugar yields is searched, so a task stored in any
            // other split table comes back null and is reported as not existing.
            var task = _wcstaskoldrepository.AsQueryable().Where(p => p.ID == request.TaskNum).SplitTable(p => p.Take(1)).First();
            if (task == null)
            {
                res.ResCode = ResponseStatusCodeEnum.WcsTaskNotExist.GetHashCode();
                res.ResMsg = request.TaskNum.ToString() + ResponseStatusCodeEnum.WcsTaskNotExist.GetDescription();
                return res;
            }
            try
            {
                // Inbound cancellation removes the stock row that the inbound task created. An
                // audit flow record marked 作废 is written in its place.
                if (task.Type == TaskType.入库)//入库取消
                {
                    //入库取消时实际应删除现有库存
                    var inv = _billInvnowrepository.GetSingle(p => p.ContGrpBarCode == task.BarCode);
                    if (inv == null)
                    {
                        res.ResCode = ResponseStatusCodeEnum.StockNotExist.GetHashCode();
                        res.ResMsg = ResponseStatusCodeEnum.StockNotExist.GetDescription();
                        return res;
                    }
                    // AutoMapper copies the inventory row's fields into a flow record. A fresh Id
                    // from GetId keeps the flow key separate from the inventory Id.
                    BillInvflow flow = _mapper.Map<BillInvflow>(inv);
                    flow.Id = GetId();
                    flow.InvStateCode = InvState.作废.ToString();
                    flow.Memo = "WCS取消任务";
                    flow.EditTime = DateTime.Now;
                    // The delete and the flow insert commit together, so stock is never removed
                    // without its flow record, or the reverse.
                    _db.BeginTran();
                    _billInvnowrepository.DeleteById(inv.Id);
                    _billInvflow.Insert(flow);
                    _db.CommitTran();
                }
                else if (task.Type == TaskType.出库)
                {
                    var inv = _billInvnowrepository.GetSingle(p => p.ContGrpBarCode == task.BarCode);
                    if (inv == null)
                    {
                        res.ResCode = ResponseStatusCodeEnum.StockNotExist.GetHashCode();
                        res.ResMsg = ResponseStatusCodeEnum.StockNotExist.GetDescription();
                        return res;
                    }
                    // If no ware cell still holds this container barcode, the stacker crane has
                    // already put the goods down and cancellation is refused.
                    var cell = _basewarecellrepository.GetSingle(p => p.ContGrpBarCode == task.BarCode);          
                    if( cell == null)
                    {
                        res.ResCode = ResponseStatusCodeEnum.Fail.GetHashCode();
                        res.ResMsg = task.BarCode+ResponseStatusCodeEnum.Fail.GetDescription()+"堆垛机已放货完成，不允许取消";
                        return res;
                    }
                    //出库取消实际应修改库存状态为在库
                    BillInvflow flow = _mapper.Map<BillInvflow>(inv);
                    flow.Id = GetId();
                    flow.InvStateCode = InvState.在库.ToString();
                    flow.Memo = "WCS取消任务";
                    flow.EditTime = DateTime.Now;
                    _db.BeginTran();
                    // The cell's StateNum is set to 2, and the stock row goes back to 在库 in the
                    // same transaction. The flow record logs that state too.
                    _basewarecellrepository.UpdateSetColumnsTrue(p => new BaseWarecell() { StateNum = 2, EditTime = DateTime.Now }, p => p.ContGrpBarCode == task.BarCode);
                    _billInvnowrepository.UpdateSetColumnsTrue(p => new BillInvnow() { InvStateCode = InvState.在库.ToString(), EditTime = DateTime.Now }, p => p.ContGrpBarCode == task.BarCode);
                    _billInvflow.Insert(flow);
                    _db.CommitTran();
                }
                else if (task.Type == TaskType.出空)
                {
                    var inv = _billInvnowrepository.GetSingle(p => p.ContGrpBarCode == task.BarCode);
                    if (inv == null)
                    {
                        res.ResCode = ResponseStatusCodeEnum.StockNotExist.GetHashCode();
                        res.ResMsg = ResponseStatusCodeEnum.StockNotExist.GetDescription();
                        return res;
                    }
                    BillInvflow flow = _mapper.Map<BillInvflow>(inv);
                    flow.Id = GetId();
                    flow.InvStateCode = InvState.作废.ToString();
                    flow.Memo = "WCS取消任务";
                    flow.EditTime = DateTime.Now;
                    _db.BeginTran();
                    _billInvnowrepository.DeleteById(inv.Id);
                    _billInvflow.Insert(flow);
                    _db.CommitTran();
                }
                else if (task.Type == TaskType.移库)
                {
                    // Relocation tasks report success without touching stock, cells or flow
                    // records.
                    return res;
                }
                else
                {
                    res.ResCode = ResponseStatusCodeEnum.Fail.GetHashCode();
                    res.ResMsg = ResponseStatusCodeEnum.Fail.GetDescription() + "该任务类型不允许取消";
                    return res;
                }
            }
            catch (Exception ex)
            {
                // Rollback runs for any exception in the try block, including one raised before
                // BeginTran.
                _db.RollbackTran();
                res.ResCode = ResponseStatusCodeEnum.Fail.GetHashCode();
                res.ResMsg = task.ID.ToString() + ResponseStatusCodeEnum.Fail.GetDescription();
                _logger.LogInformation("任务取消失败,任务号：" + task.ID.ToString() + ex.Message);
                return res;
            }
            // Reached only after the inbound, outbound or empty-outbound branch has committed,
            // with res still holding Success.
            return res;
        }

        /// <summary>
        /// 单据明细
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public SRes<DocumentsResponse> GetPageDocumentsList(DocumentsRequest request)
        {
            var res = new SRes<DocumentsResponse> { ResDataList = new List<DocumentsResponse>() };
            // Only a null TypeCode is rejected here; other filtering and paging happen in
            // _iHJDataService, which returns the rows as Item1 and the total count as Item2.
            if (request.TypeCode == null)
            {
                res.ResCode = ResponseStatusCodeEnum.ParamsError.GetHashCode();
                res.ResMsg = "单据类型" + ResponseStatusCodeEnum.ParamsError.GetDescription();
                return res;
            }
            var list = _iHJDataService.GetPageDocumentsList(request);
            res.ResDataList = list.Item1;
            res.ToCount = list.Item2;
            res.PageIndex = request.PageIndex;
            res.PageSize = request.PageSize;
            // PageNumber is the total divided by page size, rounded up. For example, 45 rows with
            // PageSize 20 give 45/20 = 2.25, which becomes 3 pages.
            res.PageNumber = Math.Ceiling((decimal)res.ToCount / (decimal)res.PageSize);
            return res;
        }

        /// <summary>
        /// 手工单据完成
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public string FinishDocument(DetailRequest request)
        {

            var res = new SRes();
            // Only negative ids fail here; an id of 0 goes on to the lookup and fails there as not
            // found.
            if (request.Id < 0)
            {
                res.ResCode = ResponseStatusCodeEnum.BizCodeNotEmpty.GetHashCode();
                res.ResMsg = ResponseStatusCodeEnum.BizCodeNotEmpty.GetDescription();
                var ret = res.ToCamelCaseString();
                return ret;
            }
            var doc = _docrepository.GetSingle(p => p.Id == request.Id);
            if (doc == null)
            {
                res.ResCode = ResponseStatusCodeEnum.InputSheetNotFound.GetHashCode();
                res.ResMsg = ResponseStatusCodeEnum.InputSheetNotFound.GetDescription();
                var ret = res.ToCamelCaseString();
                return ret;
            }
            // A document already finished or closed cannot be finished again.
            if (doc.StateCode == DocState.单据完成.ToString() || doc.StateCode == DocState.关闭.ToString())
            {
                res.ResCode = ResponseStatusCodeEnum.HandlingInputSheets.GetHashCode();
                res.ResMsg = doc.DocNo + ResponseStatusCodeEnum.HandlingInputSheets.GetDescription();
                var ret = res.ToCamelCaseString();
                return ret;
            }
            // Relies on TaskStatus being ordered, so every state numerically below 已完成 counts as
            // unfinished and blocks completion.
            var tasklist = _billTaskrepository.GetList(p => p.DocCode == doc.DocNo && p.TaskState < TaskStatus.已完成.GetHashCode());
            if (tasklist.Any())
            {
                res.ResCode = ResponseStatusCodeEnum.UnfinishedTaskBanFinish.GetHashCode();
                res.ResMsg = doc.DocNo + ResponseStatusCodeEnum.UnfinishedTaskBanFinish.GetDescription();
                var ret = res.ToCamelCaseString();
                return ret;
            }
            // The update matches on DocNo, not Id, so every document row with the same DocNo is
            // marked 单据完成. ResCode and ResMsg are left at their defaults.
            _docrepository.UpdateSetColumnsTrue(p => new hjBillDocument() { StateCode = DocState.单据完成.ToString(), EditTime = DateTime.Now }, p => p.DocNo == doc.DocNo);
            return res.ToCamelCaseString();
        }

        /// <summary>
        /// 库存明细
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public SRes<wms.dto.request.hj.dto.ReportResponse.RealTimeInventoryReportResponse> GetPageStockdetailList(StockRequest request)
        {
            var res = new SRes<wms.dto.request.hj.dto.ReportResponse.RealTimeInventoryReportResponse> { ResDataList = new List<RealTimeInventoryReportResponse>() };
            var list = new List<wms.dto.request.hj.dto.ReportResponse.RealTimeInventoryReportResponse>();
            // The config rows are loaded once, before the loop, and reused to work out each stock
            // row's tunnel status.
            var syslist = _sysconfigrepository.GetList(p => p.Default2 == "");

            var data = _billGroupStockrepository.GetPageStockdetailList(request);
            foreach (var item in data.stocklist)
            {
                // A tunnel shows 禁用 when any InStop config row's SContent contains the tunnel text
                // as a substring; otherwise it shows 启用. OutStop rows set the outbound status the
                // same way.
                item.InStatus = syslist.Where(p => p.SType == "InStop" && p.SContent.Contains(item.Tunnel)).Any() == true ? "禁用" : "启用";
                item.OutStatus = syslist.Where(p => p.SType == "OutStop" && p.SContent.Contains(item.Tunnel)).Any() == true ? "禁用" : "启用";
                // The status fields are set on the source item before mapping, so the mapper
                // carries them into the response.
                list.Add(_mapper.Map<RealTimeInventoryReportResponse>(item));
            }
            res.ResDataList = list;
            res.ToCount = data.docount;
            res.PageIndex = request.PageIndex;
            res.PageSize = request.PageSize;
            // Page count is worked out as in GetPageDocumentsList, from docount returned by the
            // stock repository.
            res.PageNumber = Math.Ceiling((decimal)res.ToCount / (decimal)res.PageSize);
            return res;
        }
    }
}
