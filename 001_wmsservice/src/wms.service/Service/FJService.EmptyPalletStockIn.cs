/*
 * Handles three pallet inbound flows: binding spool barcodes to a pallet and requesting a
 * remainder inbound task, creating inventory for an empty pallet and requesting its inbound task,
 * and assigning a storage cell to an inbound task. The first two flows run their checks in order
 * and return the first non-200 result. Each one then writes inventory rows, flow rows and the WCS
 * task request inside one transaction on the shared _db context. Any failed step or exception
 * rolls the transaction back. The first-floor manual entry fills in defaults and hands off to the
 * empty-pallet flow. The cell request wraps ApplyStockInLocTemp and then records the cell it
 * returns.
 */
using AutoMapper;
using IResultOMS;
using IServices;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Snowflake.Core;
using SqlSugar;
using SqlSugar.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using wms.contract;
using wms.dto;
using wms.dto.request;
using wms.dto.request.fj;
using wms.dto.response;
using wms.dto.response.fj;
using wms.dto.ungrouped;
using wms.service.IService;
using wms.sqlsugar;
using wms.sqlsugar.FhSql;
using wms.sqlsugar.model;
using wms.sqlsugar.model.abcd;
using wms.sqlsugar.model.fh;
using wms.sqlsugar.model.fj;
using wms.sqlsugar.model.oqc;
using wms.sqlsugar.model.secs;
using wms.util;
using wms.util.Check;
using wms.util.CSRedis;
using wms.util.Ext;
using WCS.Entity.fj;
using static wms.dto.ResponseStatusCodeEnum;

namespace wms.service.Service
{
    public partial class FJService : IFJService
    {
        /// <summary>
        /// Binds a pallet to the spool barcodes in reqDto.TaskCode and requests one remainder
        /// inbound WCS task for the pallet. All checks run before the transaction. The inventory
        /// updates or inserts, the flow rows and the task request then share one transaction, so
        /// any failure undoes all of them. On success it returns the response from the container
        /// check.
        /// </summary>
        public SRes BingPallet(FJBingPalletDto reqDto)
        {
            // Scanned codes can carry whitespace or line breaks; e.g. " TP001\r\n" becomes
            // "TP001", so lookups and every record created below use the cleaned value.
            reqDto.PalletCode = Regex.Replace(reqDto.PalletCode.Trim(), @"[\r\n]", "");
            SRes res = _mapper.Map<CopperLineResponse>(CheckWareCode(reqDto.WarehouseCode));
            if (res.ResCode != _StatusCodeEnum_200.GetHashCode())
                return res;
            // An unknown pallet code is registered as a new active pallet container, while a known
            // one must not be stopped.
            var pallet = _baseContinfo.GetSingle(x => x.ContBarCode == reqDto.PalletCode);
            if (pallet == null)
            {
                var model = new BaseContinfo
                {
                    ContBarCode = reqDto.PalletCode,
                    Name = reqDto.PalletCode,
                    TypeCode = FJContainerType.托盘.ToString(),
                    PrintQty = 1,
                    IsStop = 0,
                    WarehouseId = 0
                };
                model.AddWho = "WMS";
                model.AddTime = DateTime.Now;
                if (!_baseContinfo.Insert(model))
                {
                    res.ResCode = ResponseStatusCodeEnum.ResponseStatus_Fail_1002.GetHashCode();
                    res.ResMsg = "载具初始化失败";
                    return res;
                }
            }
            else
            {
                if (pallet.IsStop != 0)
                {
                    res.ResCode = ResponseStatusCodeEnum.InvalidObject_206.GetHashCode();
                    res.ResMsg = "容器已停用";
                    return res;
                }
            }

            // Runs after the container row is certain to exist, so this check also sees a record
            // inserted just above.
            res = _mapper.Map<CopperLineResponse>(CheckContinfo(reqDto.PalletCode, FJContainerType.托盘));

            if (res.ResCode != _StatusCodeEnum_200.GetHashCode())
                return res;

            var wareHosue = _basewarehouserepository.GetSingle(p => p.Code == reqDto.WarehouseCode);
            // Returns on the first task code that has no initialization record, before anything is
            // written; codes after it are not checked.
            foreach (var code in reqDto.TaskCode.Select(code => new { code, billInvinit = _billInvinitrepository.GetFirst(x => x.HWBarCode == code) }).Where(a => a.billInvinit == null).Select(a => a.code))
            {
                res.ResCode = ResponseStatusCodeEnum.InvalidObject_206.GetHashCode();
                res.ResMsg = "条码" + code + "无条码信息";
                return res;
            }
            // In the cache area the spools must already be in stock, in the in-stock state, before
            // they are regrouped. The manual area instead requires that no stock exists yet, and
            // that is checked inside the transaction loop.
            if (wareHosue.TypeNum == FjLocationType._02缓存区)
            {
                //先检查工字轮是否存在
                foreach (var code in reqDto.TaskCode)
                {
                    var stock = _billInvnowrepository.GetSingle(x => x.HWBarCode == code);
                    if (stock == null)
                    {
                        res.ResCode = ResponseStatusCodeEnum.InvalidObject_206.GetHashCode();
                        res.ResMsg = "工字轮" + code + "无库存信息";
                        return res;
                    }
                    if (stock.InvStateCode != FJInvState.已入库.ToString())
                    {
                        res.ResCode = ResponseStatusCodeEnum.InvalidObject_206.GetHashCode();
                        res.ResMsg = "工字轮" + code + "库存状态错误";
                        return res;
                    }
                }
            }
            try
            {
                _db.BeginTran();
                // One group id is shared by every spool bound in this call, which ties them all to
                // the same pallet group.
                long contGrpId = IdFactory.NewId();


                foreach (var code in reqDto.TaskCode)
                {
                    // Cannot be null here, because the earlier loop rejected any code without an
                    // initialization record.
                    var billInv = _billInvinitrepository.GetFirst(x => x.HWBarCode == code);
                    //检查是否有库存信息
                    var stock = _billInvnowrepository.GetSingle(x => x.HWBarCode == billInv.HWBarCode);
                    switch (wareHosue.TypeNum)
                    {
                        case FjLocationType._02缓存区:
                            // Moves the existing stock row onto this pallet. The state condition
                            // means a row that left the in-stock state after the check is not
                            // updated.
                            _billInvnowrepository.UpdateModelColumns(x => new BillInvnow
                            {
                                WarehouseId = wareHosue.Id,
                                ContGrpId = contGrpId,
                                ContGrpType = FJContGrpType.托盘余数体,
                                ContGrpBarCode = reqDto.PalletCode,
                                IsFail = reqDto.IsFail,
                                FailReason = reqDto.FailReason
                            }, x => x.Id == stock.Id && x.InvStateCode == FJInvState.已入库.ToString());
                            break;
                        case FjLocationType._01手工区:
                            // Manual-area spools must be new to inventory. An existing row aborts
                            // the whole transaction, including spools already handled in earlier
                            // iterations.
                            if (stock != null)
                            {
                                _db.RollbackTran();
                                res.ResCode = ResponseStatusCodeEnum.InvalidObject_206.GetHashCode();
                                res.ResMsg = code + "已有库存信息";
                                return res;
                            }
                            else
                            {
                                // Builds the stock row from the initialization record, then
                                // overrides its id, grouping, warehouse, failure flag and reason,
                                // and state.
                                stock = _mapper.Map<BillInvnow>(billInv);
                                stock.AddTime = DateTime.Now;
                                stock.Id = IdFactory.NewId();
                                stock.ContGrpId = contGrpId;
                                stock.ContGrpType = FJContGrpType.托盘余数体;
                                stock.ContGrpBarCode = reqDto.PalletCode;
                                stock.WarehouseId = wareHosue.Id;
                                stock.IsFail = reqDto.IsFail;
                                stock.FailReason = reqDto.FailReason;
                                stock.InvStateCode = InvState.已入库.ToString();
                                if (!_billInvnowrepository.Insert(stock))
                                {
                                    _db.RollbackTran();
                                    res.ResCode = ResponseStatusCodeEnum.ResponseStatus_Fail_1002.GetHashCode();
                                    res.ResMsg = "库存信息存储失败";
                                    return res;
                                }
                            }
                            break;
                        // Finished-goods, offline fixed-point and any other warehouse types are
                        // refused for binding, with the transaction rolled back.
                        case FjLocationType._03成品库区:
                            _db.RollbackTran();
                            res.ResCode = ResponseStatusCodeEnum.InvalidObject_206.GetHashCode();
                            res.ResMsg = "无效仓库类型";
                            return res;
                        case FjLocationType._04下线定点区:
                            _db.RollbackTran();
                            res.ResCode = ResponseStatusCodeEnum.InvalidObject_206.GetHashCode();
                            res.ResMsg = "无效仓库类型";
                            return res;
                        default:
                            _db.RollbackTran();
                            res.ResCode = ResponseStatusCodeEnum.InvalidObject_206.GetHashCode();
                            res.ResMsg = "无效仓库类型";
                            return res;
                    }

                    // Re-reads the in-stock rows now on this pallet for this spool so they can be
                    // copied into the flow table.
                    var items = _billInvnowrepository.GetList(p => p.ContGrpBarCode == reqDto.PalletCode && p.HWBarCode == code && p.InvStateCode == InvState.已入库.ToString());

                    foreach (var item in items)
                    {
                        // The fresh id and time apply only to these in-memory copies, which become
                        // new flow rows; the stock rows keep their own ids.
                        item.Id = IdFactory.NewId();
                        item.AddTime = DateTime.Now;
                        item.Memo = "整托入库组盘";
                    }
                    var invFlows = _mapper.Map<List<BillInvflow>>(items);
                    _billInvflow.InsertRange(invFlows);
                }
                // One task covers the whole pallet: quantity 1, floor 2, height 1, starting at
                // reqDto.loc. If TaskCode is empty, both loops do nothing and the task is still
                // requested.
                var creTaskReq = new FJCreateStockInWcsTaskRequest
                {
                    BusType = (FJTaskBusType.余数体入库).GetDescription(),
                    ContGrpBarCode = reqDto.PalletCode,
                    Qty = 1,
                    WarehouseCode = reqDto.WarehouseCode,
                    Floor = 2,
                    EquCode = reqDto.loc,
                    Height = 1,
                    Type = TaskType.入库
                };
                var equRes = CreateStockInWcsTask(creTaskReq);
                // A failed task request undoes all inventory and flow writes and returns the
                // task's own response.
                if (equRes.ResCode != ResponseStatusCodeEnum._StatusCodeEnum_200.GetHashCode())
                {
                    _db.RollbackTran();
                    res = equRes;
                    return res;
                }
                _db.CommitTran();
            }
            catch (Exception ex)
            {
                // Any exception, including one from a repository call, rolls back and is reported
                // as code 206 with its message.
                _db.RollbackTran();
                res.ResCode = ResponseStatusCodeEnum.InvalidObject_206.GetHashCode();
                res.ResMsg = ex.Message;
            }
            return res;
        }
        #region  空托空位组盘入库
        /// <summary>
        /// 1楼人工空托空位组盘入库(TP)
        /// </summary>
        /// <param name="reqDto"></param>
        /// <returns></returns>
        public SRes OneFloorWorkerBuildEmptyPalletsStock(FJBuildEmptyPalletsStockRequest reqDto)
        {
            // Stays a fresh response when the pallet already has in-stock inventory; in that case
            // nothing is created.
            var res = new SRes();
            reqDto.PalletCode = Regex.Replace(reqDto.PalletCode.Trim(), @"[\r\n]", "");
            // Looks up inventory grouped under this pallet. A group in any state other than
            // in-stock blocks the request with code 2017.
            var stock = _billInvnowrepository.GetSingle(p => p.ContGrpBarCode == reqDto.PalletCode);
            if (stock != null && stock.InvStateCode != InvState.已入库.ToString())
            {
                res.ResCode = ResponseStatusCodeEnum._StatusCodeEnum_2017.GetHashCode();
                res.ResMsg = reqDto.PalletCode + ResponseStatusCodeEnum._StatusCodeEnum_2017.GetDescription();
                return res;
            }
            if (stock == null)
            {
                // Fills in the first-floor defaults: full-pallet inbound, quantity "5", and type A
                // for codes starting with "TPA" or type B otherwise; e.g. "TPA0012" gives an
                // A-class pallet.
                var dto = _mapper.Map<FJBuildEmptyPalletsStockDto>(reqDto);
                dto.Floor = 1;
                dto.BusType = FJTaskBusType.整托入库;
                dto.PalletType = dto.PalletCode.StartsWith("TPA") ? FJPalletType.A类托盘 : FJPalletType.B类托盘;
                dto.PalletNum = "5";
                res = FJEmptyPalletsStockIn(dto);
            }
            return res;
        }
        /// <summary>
        /// 空托入库
        /// </summary>
        /// <param name="reqDto"></param>
        /// <returns></returns>
        public SRes FJEmptyPalletsStockIn(FJBuildEmptyPalletsStockDto reqDto)
        {
            // Only full-pallet and line-side inbound are handled. Any other business type returns
            // code 203 with the type named in the message.
            SRes res = new CopperLineResponse();
            switch (reqDto.BusType)
            {
                case FJTaskBusType.整托入库 or FJTaskBusType.线边入库:
                    // The checks run in order (free space, warehouse code, container), and the
                    // first non-200 result is returned unchanged.
                    res = _mapper.Map<CopperLineResponse>(IsThereAnySpaceVacancy());
                    if (res.ResCode != _StatusCodeEnum_200.GetHashCode())
                        return res;

                    //判断仓库类型是否存在
                    res = _mapper.Map<CopperLineResponse>(CheckWareCode(reqDto.WareCode));
                    if (res.ResCode != _StatusCodeEnum_200.GetHashCode())
                        return res;

                    //判断容器是否存在
                    res = _mapper.Map<CopperLineResponse>(CheckContinfo(reqDto.PalletCode, FJContainerType.托盘));
                    if (res.ResCode != _StatusCodeEnum_200.GetHashCode())
                        return res;

                    //空托库存初始化
                    if (reqDto.PalletCode is not "TPA" && reqDto.PalletCode is not "TPB")
                    {
                        // A real pallet code must have no unfinished task and no existing
                        // inventory. The bare codes "TPA" and "TPB" skip both checks and instead
                        // get a generated id appended, so each such pallet receives a unique
                        // barcode. The container check above still ran against the bare code.
                        res = _mapper.Map<CopperLineResponse>(CheckNoFinishTask(reqDto.PalletCode));
                        if (res.ResCode != _StatusCodeEnum_200.GetHashCode())
                            return res;
                        res = _mapper.Map<CopperLineResponse>(CheckInvnow(reqDto.PalletCode));
                        if (res.ResCode != _StatusCodeEnum_200.GetHashCode())
                            return res;
                    }
                    else
                    {
                        reqDto.PalletCode += IdFactory.GetInstance().NextId().ToString();
                    }
                    // Reuses an existing initialization record for this barcode; otherwise it
                    // creates one as an unlocked, in-stock full pallet of size 2.
                    var obj = _billInvinitrepository.GetSingle(p => p.InvBarCode == reqDto.PalletCode);
                    if (obj == null)
                    {
                        var wareHosue = _basewarehouserepository.GetSingle(p => p.Code == reqDto.WareCode);
                        // The material is found by the first three characters of the pallet code;
                        // e.g. "TPA123" uses material "TPA". The code must be at least three
                        // characters long for Substring to succeed.
                        var mat = _basematerrepository.GetSingle(p => p.Code == reqDto.PalletCode.Substring(0, 3));
                        var billInvinit = new BillInvinit
                        {
                            InvBarCode = reqDto.PalletCode,
                            CLBarCode = reqDto.PalletCode,
                            WarehouseId = wareHosue.Id,
                            ContGrpId = IdFactory.NewId(),
                            ContGrpBarCode = reqDto.PalletCode,
                            ExecDocsTypeCode = FJDocType.生产计划.GetHashCode().ToString(),
                            ContGrpType = FJContGrpType.库存整托盘,
                            InvInOut = FJInvInOutType.入库,
                            ExecWho = "WCS",
                            EditTime = DateTime.Now,
                            InvStateCode = FJInvState.已入库.ToString(),
                            ExecStateCode = FJInvLockState.未锁定.ToString(),
                            SuppCode = "",
                            Size = 2,
                            MatCode = mat.Code,
                            MatId = mat.Id,
                            MatName = mat.Name,
                            AddTime = DateTime.Now,
                            PalletType = reqDto.PalletType
                        };
                        // This insert runs before the transaction begins, so a later rollback does
                        // not remove the initialization record.
                        obj = billInvinit;
                        // 生成一个库存初始化数据
                        obj = _billInvinitrepository.InsertReturnEntity(obj);
                    }
                    try
                    {
                        _db.BeginTran();
                        // Stock rows, their flow rows and the WCS task are created in that order
                        // inside one transaction. A non-200 result from any of them rolls back and
                        // copies its code and message.
                        var reBool = CreateStock(new List<BillInvinit> { obj }, reqDto.PalletCode, FJContainerType.托盘);
                        if (reBool.ResCode != 200)
                        {
                            _db.RollbackTran();
                            res.ResCode = reBool.ResCode;
                            res.ResMsg = reBool.ResMsg;
                            return res;
                        }
                        var bll = CreateInvFlow(reBool.ResDataList);
                        if (bll.ResCode != 200)
                        {
                            _db.RollbackTran();
                            res.ResCode = bll.ResCode;
                            res.ResMsg = bll.ResMsg;
                            return res;
                        }

                        // The task takes its group id from the first stock row created, and its
                        // quantity is parsed from PalletNum; e.g. "5" becomes 5.
                        var req = new FJCreateStockInWcsTaskRequest
                        {
                            BusType = reqDto.BusType.GetDescription(),
                            ContGrpBarCode = reqDto.PalletCode,
                            ContGrpId = reBool.ResDataList.First().ContGrpId,
                            Qty = reqDto.PalletNum.ObjToDecimal(),
                            EquCode = reqDto.StartLoc,
                            WarehouseCode = reqDto.WareCode,
                            Floor = reqDto.Floor,
                            Type = TaskType.入库
                        };
                        var equRes = CreateStockInWcsTask(req);
                        if (equRes.ResCode != 200)
                        {
                            _db.RollbackTran();
                            res.ResCode = equRes.ResCode;
                            res.ResMsg = equRes.ResMsg;
                            return res;
                        }
                        // On success the method returns the last check response, which carried
                        // code 200.
                        _db.CommitTran();
                    }
                    catch (Exception ex)
                    {
                        _db.RollbackTran();
                        res.ResCode = ResponseStatusCodeEnum.InvalidObject_206.GetHashCode();
                        res.ResMsg = ex.Message;
                    }
                    break;
                default:
                    res.ResCode = ResponseStatusCodeEnum.ResponseStatus_Fail_203.GetHashCode();
                    res.ResMsg = "指令类型" + reqDto.BusType.ToString() + ResponseStatusCodeEnum.ResponseStatus_Fail_203.GetDescription();
                    return res;
            }
            return res;
        }
        #endregion

        #region 申请产线入库区库位
        /// <summary>
        /// Wraps ApplyStockInLocTemp. When that call yields a cell number, the cell is locked with
        /// its group cleared, and the matching old WCS task gets the cell as its destination. An
        /// empty cell number returns the inner result unchanged.
        /// </summary>
        public SRes<FJApplyStockInLocResponse> ApplyStockInLoc(FJApplyStockInLocRequest reqEntity)
        {
            SRes<FJApplyStockInLocResponse> res = new SRes<FJApplyStockInLocResponse>
            {
                ResCode = ResponseStatusCodeEnum._StatusCodeEnum_200.GetHashCode(),
                ResMsg = ResponseStatusCodeEnum._StatusCodeEnum_200.GetDescription(),
                ResData = new FJApplyStockInLocResponse()
            };
            //判断WCS任务是否存在
            res = ApplyStockInLocTemp(reqEntity);
            if (!string.IsNullOrEmpty(res.ResData.CellNo))
            {
                try
                {
                    // The old-task table is split, so the lookup by task number is limited to two
                    // of its split tables.
                    var task = _wcstaskoldrepository.AsQueryable().Where(x => x.Id == reqEntity.TaskNum).SplitTable(x => x.Take(2)).First();
                    var stock = _billInvnowrepository.GetFirst(p => p.ContGrpBarCode == task.BarCode && p.InvStateCode == InvState.已入库.ToString());
                    // The task is read before the transaction opens. Only the cell lock and the
                    // task destination update are written inside the transaction.
                    _db.BeginTran();
                    //释放并锁定库位
                    _basewarecellrepository.UpdateModelColumns(p => new BaseWarecell()
                    {
                        StateNum = FjLocationState.锁定,
                        ContGrpBarCode = "",
                        ContGrpId = 0,
                        EditTime = DateTime.Now
                    }, p => p.Code == res.ResData.CellNo);
                    // Uses the split-table update because the task row lives in a split table,
                    // setting only AddrTo.
                    _wcstaskoldrepository.UpdateSplitTableModelColumns(x => new WCS_TaskOld { AddrTo = res.ResData.CellNo }, x => x.Id == task.Id);
                    _db.CommitTran();
                }
                catch (Exception ex)
                {
                    // A failure rolls back both updates, logs the exception and reports code 206,
                    // while the cell number from the inner call stays in ResData.
                    _db.RollbackTran();
                    _logger.LogInformation(ex.ToString());
                    res.ResCode = ResponseStatusCodeEnum.InvalidObject_206.GetHashCode();
                    res.ResMsg = ex.Message;
                }
            }
            return res;
        }
        #endregion
    }
}
