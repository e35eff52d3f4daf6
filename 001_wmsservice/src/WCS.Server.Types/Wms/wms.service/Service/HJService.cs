/*
 * Handles two warehouse operations that share injected repositories and the `_db` transaction
 * handle. StockChange regrades stock items: it checks the warehouse and item list, records or
 * re-counts a document row, then builds push, inventory and flow rows per item and writes them in
 * one transaction. ApplyStockInLoc calls ApplyStockInLocTemp, which returns a cell either from the
 * task's existing destination or from ApplyLoc. When a cell number comes back, ApplyStockInLoc
 * marks that cell as in use.
 */
using AutoMapper;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Newtonsoft.Json;
using SqlSugar;
using System;
using System.Collections.Generic;
using System.Linq;
using WCS.Entity;
using WCS.Entity.hj;
using wms.dto;
using wms.dto.request;
using wms.dto.request.hj;
using wms.dto.response;
using wms.dto.response.hj;
using wms.service.IService;
using wms.sqlsugar;
using wms.sqlsugar.model;
using wms.sqlsugar.model.hj;
using wms.sqlsugar.utils;
using wms.util;
using wms.util.Ext;

namespace wms.service.Service
{
    public partial class HJService : IHJService
    {
        /// <summary>
        /// 改判接口
        /// </summary>
        /// <param name="reqDto"></param>
        public StockChangeResponse StockChange(StockChangeRequest reqDto)
        {
            StockChangeResponse resDto = new StockChangeResponse();
            // An unknown warehouse code returns WMS401WAR before anything is written.
            var baseware = this._baseWareHouserepository.GetSingle(p=>p.Code== reqDto.WareCode);
            if (baseware==null)
            {
                resDto.ResCode = ResponseStatusCodeEnum.WMS401WAR.GetHashCode();
                resDto.ResMsg = ResponseStatusCodeEnum.WMS401WAR.GetDescription();
                return resDto;
            }
            // An empty item list is rejected here, before any document row is created or updated.
            if (! reqDto.ListInfo.Any())
            {
                resDto.ResCode = ResponseStatusCodeEnum.WMS411BARS.GetHashCode();
                resDto.ResMsg = ResponseStatusCodeEnum.WMS411BARS.GetDescription();
                return resDto;
            }
            string docCode = reqDto.BillCode;
            var docModel = this._billdocrepository.GetSingle(p=>p.DocsNo==docCode);
            // A serialized request longer than 4000 characters is logged in full, and only a
            // placeholder text is kept for the new document's JsonContent.
            var jsonRequest = JsonConvert.SerializeObject(reqDto);
            if (jsonRequest.Length>4000)
            {
                    _logger.LogInformation(reqDto.BillCode+"单据:json传参" + jsonRequest);
                    jsonRequest = "内容过长,已截取，具体内容请查看文本日志";
            }
            // The first request for a BillCode creates a document already in Finish state with
            // DownQty 1. If that insert fails, WMS501INSERT is returned before any inventory is
            // touched.
            if (docModel == null)
            {
                docModel = new BillDocsinfo();
                docModel.WarehouseId = baseware.Id;
                docModel.ReqNo = reqDto.BillCode;
                docModel.DocsNo = docCode;
                docModel.TypeNum = DocType.StockChange.GetHashCode();
                docModel.StateNum = DocState.Finish.GetHashCode();
                docModel.JsonContent = jsonRequest;
                docModel.DownQty = 1;
                docModel.IsStop = 0;
                docModel.AddTime = System.DateTime.Now;
                docModel.AddWho = "wms";
                var isf = this._billdocrepository.Insert(docModel);
                if (!isf)
                {
                    resDto.ResCode = ResponseStatusCodeEnum.WMS501INSERT.GetHashCode();
                    resDto.ResMsg = ResponseStatusCodeEnum.WMS501INSERT.GetDescription();
                    return resDto;
                }
            }
            else
            {
                // A repeated BillCode increments DownQty and stores a fresh serialization of the
                // request instead of inserting a new row.
                this._billdocrepository.UpdateModelColumns(p => p.DocsNo == docCode, p => new BillDocsinfo
                {
                    DownQty = p.DownQty+1,
                    JsonContent = JsonConvert.SerializeObject(reqDto),
                    EditTime = System.DateTime.Now
                });
            }

            // These three lists are filled per item and written together in the transaction below.
            List<BillPushinfo> billPushinfos = new List<BillPushinfo>();
            List<BillInvnow> billInvnows = new List<BillInvnow>();
            List<BillInvflow> billInvflows = new List<BillInvflow>();
            foreach (var item in reqDto.ListInfo)
            {
                // Each item gets one push record, whatever its outcome. The RFID fills both the
                // RFID and HW barcodes, and a new GUID makes every ReqNo distinct.
                var on = new BillPushinfo()
                {
                    DocsNo = docCode,
                    TypeCode = FackbeekType.Adjustment.ToString(),
                    RFIDBarCode = item.RFID,
                    HWBarCode = item.RFID,
                    CLBarCode = item.MatBarCode,
                    WarehouseId = baseware.Id,
                    WarehouseCode = baseware.Code,
                    WareCellId = 0,
                    ReqNo = Guid.NewGuid().ToString(),
                    AddTime = System.DateTime.Now,
                    EditTime = System.DateTime.Now
                };
                // Inventory is matched by material barcode; a miss marks the push record "E" with
                // a not-found message.
                var invnowmodel = this._billInvnowrepository.GetSingle(p=>p.InvBarCode==item.MatBarCode);
                if (invnowmodel!= null)
                {
                    on.ResStateCode = "S";
                    on.ResDesc = "成功";
                    // Lock and Normal change ExecStateCode, while Fast and UnFast change IsFast.
                    // Any other State changes neither, but grade, reason and the flow row below
                    // still apply.
                    switch (item.State)
                    {
                        case "Lock":invnowmodel.ExecStateCode = InvLockState.Lock.ToString(); break;
                        case "Normal": invnowmodel.ExecStateCode = InvLockState.Normal.ToString(); break;
                        case "Fast": invnowmodel.IsFast = true; break;
                        case "UnFast": invnowmodel.IsFast = false; break;
                    }
                    if (!string.IsNullOrEmpty(item.Grade))
                    {
                        invnowmodel.Grade = item.Grade;
                    }
                    if (!string.IsNullOrEmpty(item.Reason))
                    {
                        invnowmodel.Memo = item.Reason;
                    }
                    invnowmodel.EditTime = System.DateTime.Now;
                    billInvnows.Add(invnowmodel);
                    // The flow row is mapped from the already-modified inventory. Its memo gets
                    // the state appended, so memo "A" with state "Lock" becomes "A|执行改判Lock".
                    BillInvflow addflow= this._mapper.Map<BillInvflow>(invnowmodel);
                    addflow.Memo = addflow.Memo + "|执行改判" + item.State;
                    addflow.AddTime = System.DateTime.Now;
                    billInvflows.Add(addflow);
                    // Items whose inventory is in Out state are marked "E". Their inventory and
                    // flow rows are removed from the lists, so neither is saved, though the push
                    // record keeps the weights below.
                    if (invnowmodel.InvStateCode == InvState.Out.ToString())
                    {
                        on.ResStateCode = "E";
                        on.ResDesc = "出库中不允许改判";
                        billInvnows.Remove(invnowmodel);
                        billInvflows.Remove(addflow);
                    }
                }
                else
                {
                    on.ResStateCode = "E";
                    on.ResDesc = "库存不存在";
                }
                // When no inventory matched, material and weight fields fall back to 0 or an empty
                // string.
                on.MatId = invnowmodel != null ? invnowmodel.MatId : 0;
                on.MatCode = invnowmodel != null ? invnowmodel.MatCode : "";
                on.MatName = "";
                on.TolWQty = invnowmodel != null ? invnowmodel.TolWQty : 0;
                on.NetWQty = invnowmodel != null ? invnowmodel.NetWQty : 0;
                on.TareWQty = invnowmodel != null ? invnowmodel.TareWQty : 0;
                on.WareCellCode = "";
                billPushinfos.Add(on);
            }
            // Push records, flows and inventory updates commit or roll back together. The document
            // row written earlier is outside this transaction and stays in place on rollback.
            try
            {
                _db.BeginTran();
                this._billPushinforepository.InsertRange(billPushinfos);
                this._billInvflow.InsertRange(billInvflows);
                this._billInvnowrepository.UpdateRange(billInvnows);
                _db.CommitTran();
            }
            catch (Exception ex)
            {
                _db.RollbackTran();
                this._logger.LogInformation("改判异常" + ex.ToString());
                resDto.ResCode = ResponseStatusCodeEnum.WMS501INSERT.GetHashCode();
                resDto.ResMsg = ResponseStatusCodeEnum.WMS501INSERT.GetDescription();
            }


            // Per-item failures appear only in the saved push records. The response code changes
            // only for the validation and database errors above.
            return resDto;
        }

        /// <summary>
        /// 分配货位
        /// </summary>
        /// <param name="reqEntity"></param>
        /// <returns></returns>
        public SRes<ApplyStockInLocResponse> ApplyStockInLoc(ApplyStockInLocRequest reqEntity)
        {
            // The cell is updated only when ApplyStockInLocTemp produced a cell number, whether
            // from the task's stored destination or from ApplyLoc.
            SRes<ApplyStockInLocResponse> resEntity = ApplyStockInLocTemp(reqEntity);
            if (!string.IsNullOrEmpty(resEntity.ResData.CellNo)) {
                try
                {
                    var task = this._taskrepository.GetFirst(p => p.ID == reqEntity.TaskNum);
                    var invnow = this._billInvnowrepository.GetFirst(p => p.ContGrpBarCode == task.BarCode && p.InvStateCode == InvState.Instock.ToString());
                    _db.BeginTran();
                    // The assigned cell is set to Using with its container cleared. On failure the
                    // code becomes WMS501INSERT, but CellNo stays in ResData.
                    this._basewarecellrepository.UpdateModelColumns(p=>p.Code==resEntity.ResData.CellNo, p => new BaseWarecell { 
                        StateNum=LocationState.Using.GetHashCode(),
                        ContGrpBarCode="",
                        ContGrpId=0,
                        EditTime=System.DateTime.Now});
                    _db.CommitTran();
                }catch(Exception ex)
                {
                    _db.RollbackTran();
                    this._logger.LogInformation(ex.ToString());
                    resEntity.ResCode = ResponseStatusCodeEnum.WMS501INSERT.GetHashCode();
                    resEntity.ResMsg = ResponseStatusCodeEnum.WMS501INSERT.GetDescription();
                }
            }
            return resEntity;
        }
        
        public SRes<ApplyStockInLocResponse> ApplyStockInLocTemp(ApplyStockInLocRequest reqEntity)
        {
            // The response starts as SUCCESS with empty data, and each early return overwrites the
            // code.
            var resEntity = new SRes<ApplyStockInLocResponse>
            {
                ResCode = ResponseStatusCodeEnum.SUCCESS.GetHashCode(),
                ResMsg = ResponseStatusCodeEnum.SUCCESS.GetDescription(),
                ResData = new ApplyStockInLocResponse()
            };
            // The task is looked up by TaskNum across at most three of the split task tables; no
            // match returns WMS406BARCODE.
            var wcstask = this._wcstaskoldrepository.AsQueryable().SplitTable(tabs => tabs.Take(3)).Where(p => p.ID == reqEntity.TaskNum).First();
            if (wcstask == null)
            {
                resEntity.ResCode = ResponseStatusCodeEnum.WMS406BARCODE.GetHashCode();
                resEntity.ResMsg = ResponseStatusCodeEnum.WMS406BARCODE.GetDescription();
                return resEntity;
            }
            else
            {
                // Outbound tasks cannot get a storage cell; the message includes the task ID.
                if(wcstask.Type== TaskType.Out)
                {
                    resEntity.ResCode= ResponseStatusCodeEnum.WMS501INSERT.GetHashCode();
                    resEntity.ResMsg = "该任务是出库任务，不能分配货位；wms任务号" + wcstask.ID.ToString();
                    return resEntity;
                }
                // A task that already has a destination other than "srm" reuses it without a new
                // allocation. AddrTo is read as "row-column-layer", so "3-12-5" gives Row 3,
                // Colomn 12, Layer 5.
                if (!string.IsNullOrEmpty(wcstask.AddrTo) && wcstask.AddrTo != "srm")
                {
                    resEntity.ResData.TunnelNum = wcstask.Tunnel;
                    resEntity.ResData.CellNo = wcstask.AddrTo;
                    resEntity.ResData.Row = wcstask.AddrTo.Split('-')[0] != null ? int.Parse(wcstask.AddrTo.Split('-')[0]) : 0;
                    resEntity.ResData.Colomn = wcstask.AddrTo.Split('-')[1] != null ? int.Parse(wcstask.AddrTo.Split('-')[1]) : 0;
                    resEntity.ResData.Layer = wcstask.AddrTo.Split('-')[2] != null ? int.Parse(wcstask.AddrTo.Split('-')[2]) : 0;
                    return resEntity;
                }
            }
            // The requested tunnel must be positive; 0 or a negative value returns WMS414TUNNEL.
            if (!(reqEntity.TunnelNum>0))
            {
                resEntity.ResCode = ResponseStatusCodeEnum.WMS414TUNNEL.GetHashCode();
                resEntity.ResMsg = ResponseStatusCodeEnum.WMS414TUNNEL.GetDescription();
                return resEntity;
            }

            // The warehouse comes from the task's WarehouseCode, not from the request.
            var warehouse = this._basewarehouserepository.GetFirst(p => p.Code == wcstask.WarehouseCode);
            if (warehouse == null)
            {
                resEntity.ResCode = ResponseStatusCodeEnum.WMS401WAR.GetHashCode();
                resEntity.ResMsg = ResponseStatusCodeEnum.WMS401WAR.GetDescription();
                return resEntity;
            }

            // The stock must be in Instock state and match the task barcode by HW barcode;
            // otherwise WMS503BARCODE is returned.
            var invnow = this._billInvnowrepository.GetFirst(p => p.HWBarCode == wcstask.BarCode && p.InvStateCode == InvState.Instock.ToString());
            if (invnow == null)
            {
                resEntity.ResCode = ResponseStatusCodeEnum.WMS503BARCODE.GetHashCode();
                resEntity.ResMsg = ResponseStatusCodeEnum.WMS503BARCODE.GetDescription();
                return resEntity;
            }
            if (!(reqEntity.TunnelNum > 0))
            {
                resEntity.ResCode = ResponseStatusCodeEnum.WMS501INSERT.GetHashCode();
                resEntity.ResMsg = "没有传巷道值";
                return resEntity;
            }
            // The allocation request takes material and size from the inventory row, and IsMove is
            // true only for move tasks.
            ApplyLocRequest reqDto = new ApplyLocRequest()
            {
                MaterialId = invnow.MatId,
                MaterialCode = invnow.MatCode,
                Size = invnow.Size,
                TunnelNum = reqEntity.TunnelNum,
                WarehuoseId = warehouse.Id,
                IsMove = wcstask.Type == TaskType.Move
            };
            // ApplyLoc's result, including its code and cell data, is returned unchanged to the
            // caller.
            return ApplyLoc(reqDto);
        }
    }
}
