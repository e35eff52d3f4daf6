/*
 * Turns a PDA request listing RFID barcodes into inbound warehouse tasks, one per barcode, inside
 * a database transaction. PdaInsterInTask checks each barcode against qualified inventory and
 * unfinished task history, then passes a PtTaskRsponse to InsertTaskIn. InsertTaskIn resolves the
 * container's warehouse and writes the task, its history copy and a detail row. The first failing
 * barcode rolls back and returns an error. Every result, success or failure, is an SRes serialized
 * as camel-case JSON.
 */
#region using

using System;
using System.Drawing;
using System.Linq;
using wms.dataservice;
using wms.dataservice.Ext;
using wms.dto;
using wms.dto.request.pt;
using wms.dto.request.pt.dto;
using wms.dto.response;
using wms.dto.response.pt;
using wms.dto.response.pt.dto;
using wms.service.IService;
using wms.sqlsugar;
using wms.sqlsugar.model;
using wms.sqlsugar.model.pt;
using wms.util.Common;
using wms.util.Ext;
using AutoMapper;
using Microsoft.Extensions.Logging;

#endregion

namespace wms.service.Service;

public partial class PTService : IPTService
{
    #region PDA

    /// <summary>
    /// 任务下发
    /// </summary>
    /// <param name="request"></param>
    /// <returns></returns>
    public string PdaInsterInTask(PtGroupInTaskRequest request)
    {
        // sRes is returned unchanged on success, so its default code and message are what the PDA
        // sees when every barcode is accepted.
        var sRes = new SRes();
        // An empty barcode list is rejected before any transaction opens, so nothing needs rolling
        // back here.
        if (!request.RFIDBarCode.Any())
        {
            // GetHashCode on an enum yields its numeric value, which becomes the response code.
            sRes.ResCode = ResponseStatusCodeEnum.NEEDBARCODE.GetHashCode();
            sRes.ResMsg = "RFID" + ResponseStatusCodeEnum.NEEDBARCODE.GetDescription();
            return sRes.ToCamelCaseString();
        }

        try
        {
            // This outer transaction wraps the whole request, and every early return below must
            // call RollbackTran. InsertTaskIn opens and commits its own transaction while this one
            // is still open.
            _db.BeginTran();
            // The four BusType branches run the same steps and differ only in the task BusType
            // text: 1 gives PTIN, 2 gives INPT, and 3 and 4 both give SABF. Any other value falls
            // to the final else.
            if (request.BusType == 1)
            {
                foreach (var item in request.RFIDBarCode)
                {
                    // Only an inventory row whose state code is the text of InvState.合格 counts. A
                    // barcode that has inventory in any other state fails here as if it had none.
                    var taskInfo = _ptbillInvnow.GetSingle(p => p.RFIDBarCode == item &&
                                                                p.InvStateCode == InvState.合格.ToString());
                    if (taskInfo == null)
                    {
                        sRes.ResCode = ResponseStatusCodeEnum.CONTNOTHAVEWPC.GetHashCode();
                        sRes.ResMsg = item + ResponseStatusCodeEnum.CONTNOTHAVEWPC.GetDescription();
                        _db.RollbackTran();
                        return sRes.ToCamelCaseString();
                    }

                    // Any history task for this barcode with a status below 99 counts as
                    // unfinished and blocks a new task. SplitTable with Take(1) limits the search
                    // to one split table. The match is on BarCode equal to the RFID value.
                    var checkInfo = _ptwcsTaskold.AsQueryable()
                        .Where(p => p.BarCode == item && (int)p.Status < 99).SplitTable(p => p.Take(1)).First();
                    if (checkInfo != null)
                    {
                        sRes.ResCode = ResponseStatusCodeEnum.CONTERASKNOTCOMPLETE.GetHashCode();
                        sRes.ResMsg = item + ResponseStatusCodeEnum.CONTERASKNOTCOMPLETE.GetDescription();
                        _db.RollbackTran();
                        return sRes.ToCamelCaseString();
                    }
                    // The inventory row supplies the container group barcode and id, and its
                    // MatCode is carried in Remark. InsertTaskIn copies Remark into both material
                    // fields of the task.
                    var model = new PtTaskRsponse
                    {
                        BusType = TaskBusType.PTIN.GetDescription(),
                        ContGrpBarCode = taskInfo.ContGrpBarCode,
                        ContGrpId = taskInfo.ContGrpId,
                        StartPoint = request.Equip,
                        Size = 1,
                        Remark = taskInfo.MatCode,
                    };
                    // A false result covers a missing container or warehouse as well as a failed
                    // insert, and all of them map to the generic ERROR_CODE.
                    var b = InsertTaskIn(model);
                    if (!b)
                    {
                        sRes.ResCode = ResponseStatusCodeEnum.ERROR_CODE.GetHashCode();
                        sRes.ResMsg = ResponseStatusCodeEnum.ERROR_CODE.GetDescription();
                        _db.RollbackTran();
                        return sRes.ToCamelCaseString();
                    }
                }
            }
            else if (request.BusType == 2)
            {
                // Same steps as BusType 1, but the task is tagged INPT.
                foreach (var item in request.RFIDBarCode)
                {
                    var taskInfo = _ptbillInvnow.GetSingle(p => p.RFIDBarCode == item &&
                                                                p.InvStateCode == InvState.合格.ToString());
                    if (taskInfo == null)
                    {
                        sRes.ResCode = ResponseStatusCodeEnum.CONTNOTHAVEWPC.GetHashCode();
                        sRes.ResMsg = item + ResponseStatusCodeEnum.CONTNOTHAVEWPC.GetDescription();
                        _db.RollbackTran();
                        return sRes.ToCamelCaseString();
                    }

                    var checkInfo = _ptwcsTaskold.AsQueryable()
                        .Where(p => p.BarCode == item && (int)p.Status < 99).SplitTable(p => p.Take(1)).First();
                    ;
                    if (checkInfo != null)
                    {
                        sRes.ResCode = ResponseStatusCodeEnum.CONTERASKNOTCOMPLETE.GetHashCode();
                        sRes.ResMsg = item + ResponseStatusCodeEnum.CONTERASKNOTCOMPLETE.GetDescription();
                        _db.RollbackTran();
                        return sRes.ToCamelCaseString();
                    }
                    // Only the BusType text differs from the branch above.
                    var model = new PtTaskRsponse
                    {
                        BusType = TaskBusType.INPT.GetDescription(),
                        ContGrpBarCode = taskInfo.ContGrpBarCode,
                        ContGrpId = taskInfo.ContGrpId,
                        StartPoint = request.Equip,
                        Size = 1,
                        Remark = taskInfo.MatCode,
                    };
                    var b = InsertTaskIn(model);
                    if (!b)
                    {
                        sRes.ResCode = ResponseStatusCodeEnum.ERROR_CODE.GetHashCode();
                        sRes.ResMsg = ResponseStatusCodeEnum.ERROR_CODE.GetDescription();
                        _db.RollbackTran();
                        return sRes.ToCamelCaseString();
                    }
                }
            }
            else if (request.BusType == 3)
            {
                // Same validation as the other branches, and the task is tagged SABF.
                foreach (var item in request.RFIDBarCode)
                {
                    var taskInfo = _ptbillInvnow.GetSingle(p => p.RFIDBarCode == item &&
                                                                p.InvStateCode == InvState.合格.ToString());
                    if (taskInfo == null)
                    {
                        sRes.ResCode = ResponseStatusCodeEnum.CONTNOTHAVEWPC.GetHashCode();
                        sRes.ResMsg = item + ResponseStatusCodeEnum.CONTNOTHAVEWPC.GetDescription();
                        _db.RollbackTran();
                        return sRes.ToCamelCaseString();
                    }

                    var checkInfo = _ptwcsTaskold.AsQueryable()
                        .Where(p => p.BarCode == item && (int)p.Status < 99).SplitTable(p => p.Take(1)).First();
                    ;
                    if (checkInfo != null)
                    {
                        sRes.ResCode = ResponseStatusCodeEnum.CONTERASKNOTCOMPLETE.GetHashCode();
                        sRes.ResMsg = item + ResponseStatusCodeEnum.CONTERASKNOTCOMPLETE.GetDescription();
                        _db.RollbackTran();
                        return sRes.ToCamelCaseString();
                    }
                    var model = new PtTaskRsponse
                    {
                        BusType = TaskBusType.SABF.GetDescription(),
                        ContGrpBarCode = taskInfo.ContGrpBarCode,
                        ContGrpId = taskInfo.ContGrpId,
                        StartPoint = request.Equip,
                        Size = 1,
                        Remark = taskInfo.MatCode,
                    };
                    var b = InsertTaskIn(model);
                    if (!b)
                    {
                        sRes.ResCode = ResponseStatusCodeEnum.ERROR_CODE.GetHashCode();
                        sRes.ResMsg = ResponseStatusCodeEnum.ERROR_CODE.GetDescription();
                        _db.RollbackTran();
                        return sRes.ToCamelCaseString();
                    }
                }
            }
            else if (request.BusType == 4)
            {
                // BusType 4 builds exactly the same task as BusType 3, including the SABF tag.
                foreach (var item in request.RFIDBarCode)
                {
                    var taskInfo = _ptbillInvnow.GetSingle(p => p.RFIDBarCode == item &&
                                                                p.InvStateCode == InvState.合格.ToString());
                    if (taskInfo == null)
                    {
                        sRes.ResCode = ResponseStatusCodeEnum.CONTNOTHAVEWPC.GetHashCode();
                        sRes.ResMsg = item + ResponseStatusCodeEnum.CONTNOTHAVEWPC.GetDescription();
                        _db.RollbackTran();
                        return sRes.ToCamelCaseString();
                    }

                    var checkInfo = _ptwcsTaskold.AsQueryable()
                        .Where(p => p.BarCode == item && (int)p.Status < 99).SplitTable(p => p.Take(1)).First();
                    ;
                    if (checkInfo != null)
                    {
                        sRes.ResCode = ResponseStatusCodeEnum.CONTERASKNOTCOMPLETE.GetHashCode();
                        sRes.ResMsg = item + ResponseStatusCodeEnum.CONTERASKNOTCOMPLETE.GetDescription();
                        _db.RollbackTran();
                        return sRes.ToCamelCaseString();
                    }
                    var model = new PtTaskRsponse
                    {
                        BusType = TaskBusType.SABF.GetDescription(),
                        ContGrpBarCode = taskInfo.ContGrpBarCode,
                        ContGrpId = taskInfo.ContGrpId,
                        StartPoint = request.Equip,
                        Size = 1,
                        Remark = taskInfo.MatCode,
                    };
                    var b = InsertTaskIn(model);
                    if (!b)
                    {
                        sRes.ResCode = ResponseStatusCodeEnum.ERROR_CODE.GetHashCode();
                        sRes.ResMsg = ResponseStatusCodeEnum.ERROR_CODE.GetDescription();
                        _db.RollbackTran();
                        return sRes.ToCamelCaseString();
                    }
                }
            }
            else
            {
                // The message joins every barcode in the request with commas. For example,
                // barcodes A1 and B2 give "RFID：A1,B2" followed by the business-type error text.
                sRes.ResCode = ResponseStatusCodeEnum.ERROR_CODE.GetHashCode();
                sRes.ResMsg = "RFID：" + String.Join(',', request.RFIDBarCode) + "业务类型错误";
                _db.RollbackTran();
                return sRes.ToCamelCaseString();
            }
            // Commit is reached only after every barcode has passed validation and task insertion.
            _db.CommitTran();
        }
        catch (Exception e)
        {
            // Exceptions thrown by the lookups are caught here. InsertTaskIn catches its own
            // exceptions and returns false.
            _db.RollbackTran();
            _logger.LogInformation("任务下发失败：" + e.Message);
            sRes.ResCode = ResponseStatusCodeEnum.ERROR_CODE.GetHashCode();
            sRes.ResMsg = ResponseStatusCodeEnum.ERROR_CODE.GetDescription();
            return sRes.ToCamelCaseString();
        }

        // Reached only after a commit, so it returns the untouched default SRes.
        return sRes.ToCamelCaseString();
    }

    #endregion

    #region 内部方法

    /// <summary>
    /// Returns false without starting a transaction when the container or warehouse is missing.
    /// Otherwise it inserts the task, then its history copy, then the detail row, all inside one
    /// BeginTran/CommitTran pair.
    /// </summary>
    private bool InsertTaskIn(PtTaskRsponse request)
    {
        //1. 查询该容器的仓库
        var contInfo = _ptbaseContInfo.GetSingle(p => p.ContBarCode == request.ContGrpBarCode);
        // The container is matched on the container group barcode from the inventory row, not on
        // the RFID value.
        if (contInfo == null)
            return false;
        // The warehouse Code found here is stored on the task, so a container without a resolvable
        // warehouse cannot get a task.
        var whInfo = _baseWareHouserepository.GetSingle(p => p.Id == contInfo.WarehouseId);
        if (whInfo == null)
            return false;
        try
        {
            //2. 插入新任务
            var taskInfo = new ptWCS_TaskInfo();
            // New tasks start as 待下发 with type 入库, device "srm" and priority 0.
            taskInfo.Status = TaskStatus.待下发;
            taskInfo.Type = TaskType.入库;
            taskInfo.Priority = 0;
            // The PDA's equipment point is used as the SRM station, source address and workbench.
            // Destination and tunnel are left empty.
            taskInfo.Device = "srm";
            taskInfo.SrmStation = request.StartPoint;
            taskInfo.AddrFrom = request.StartPoint;
            taskInfo.BarCode = request.ContGrpBarCode;
            taskInfo.StartTime = DateTime.Now;
            taskInfo.AddWho = "wms";
            taskInfo.WarehouseCode = whInfo.Code;
            taskInfo.Enabled = true;
            taskInfo.WorkBench = request.StartPoint;
            taskInfo.AddrTo = "";
            taskInfo.Tunnel = "";
            taskInfo.PalletType = 1;
            taskInfo.AddTime = DateTime.Now;
            taskInfo.EditTime = DateTime.Now;
            // Remark carries the inventory MatCode, so both material fields hold the same value.
            taskInfo.MaterialCode = request.Remark;
            taskInfo.MatCode = request.Remark;
            taskInfo.BusType = request.BusType;
            // This transaction opens while the caller's transaction is still open.
            _db.BeginTran();
            // InsertReturnEntity returns the stored row, and its ID links the detail row below.
            var newTaskInfo = _ptwcsTaskinfo.InsertReturnEntity(taskInfo);
            //4. 插入历史
            var newTaskOld = _mapper.Map<ptWCS_TaskOld>(newTaskInfo);

            // The history row is mapped from the inserted entity, so it repeats the live task's
            // fields, ID included, in the split history table.
            _ptwcsTaskold.InsertableSplitTable(newTaskOld);
            //5. 从表
            var taskDtlInfo = new ptWCS_TaskDtl
            {
                ID = Guid.NewGuid(),
                CurPoint = request.StartPoint,
                AddTime = DateTime.Now,
                AddWho = "wms",
                Enabled = true,
                ParentTaskCode = newTaskInfo.ID,
                Desc = request.StartPoint + "pda入库",
            };

            // The detail row gets a fresh Guid and points back to the task through ParentTaskCode.
            // Its Desc is the start point followed by "pda入库".
            _ptwcsTaskdtl.InsertableSplitTable(taskDtlInfo);
            // Commit happens only after all three inserts succeed.
            _db.CommitTran();
        }
        catch (Exception e)
        {
            // Any insert failure rolls back and is logged at information level. The caller sees
            // only false.
            _db.RollbackTran();
            _logger.LogInformation("任务下发失败：" + e.Message);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Registers a container for a barcode, using the barcode as both code and name, type TP0201
    /// and print count 1.
    /// </summary>
    private bool InsertContInfo(string code)
    {
        try
        {
            var model = new ptBaseContainer
            {
                ContBarCode = code,
                TypeCode = ContainerType.TP0201.ToString(),
                PrintQty = 1,
                Name = code,
            };
            // Any exception from the insert is swallowed, and the caller gets false with no
            // logging.
            _ptbaseContInfo.Insert(model);
        }
        catch (Exception e)
        {
            return false;
        }

        return true;
    }

    #endregion
}
