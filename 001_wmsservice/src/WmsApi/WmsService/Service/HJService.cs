/*
 * Turns PDA RFID scans and AGV carry requests into WCS task records, and reads or updates the
 * BillPushinfo production-material rows. PdaInsertTask resolves each scanned RFID tag to a
 * Quality-state stock row and refuses tags whose container barcode already has a task. It then
 * hands a TaskRsponse to InsertTaskIn, which looks up the container and warehouse, picks the
 * tunnel and device from the start point, and writes the task, a mapped WCS_TaskOld copy and a
 * WCS_TaskDtl row in one transaction on _db. AgvCarryTaskInfo writes the same three records for a
 * transport task.
 */
using AutoMapper;
using WCS.Entity.hj;
using wms.dto;
using wms.dto.request.hj.dto;
using wms.dto.response;
using wms.sqlsugar;
using wms.service.IService;
using wms.sqlsugar.model;
using wms.sqlsugar.model.hj;
using wms.util;
using wms.util.Ext;
using Microsoft.Extensions.Logging;
using SqlSugar;
using SqlSugar.Extensions;
namespace wms.service.Service;

public partial class HJService : IHJService
{
    /// <summary>
    /// PDA空轮出库
    /// </summary>
    /// <param name="request"></param>
    /// <returns></returns>
    public string PdaInsertTask(PdaRfidRequest request)
    {
        var res = new SRes();
        // An empty tag list is rejected before any lookup, so no task is created and the message
        // is prefixed with "RFID".
        if (!request.RFIDBarCode.Any())
        {
            res.ResCode = ResponseStatusCodeEnum.NoneScanTags.GetHashCode();
            res.ResMsg = "RFID" + ResponseStatusCodeEnum.NoneScanTags.GetDescription();
            return res.ToCamelCaseString();
        }

        try
        {
            // BusType picks the TaskBusType written into the task: 1 gives 成品空轮出库, 2 gives 空轮入库,
            // and 3 and 4 both give 临时空轮入库. The four branches are otherwise identical.
            if (request.BusType == 1)
            {
                // Tags are handled in order and the method returns at the first failing tag. Each
                // successful InsertTaskIn commits its own transaction, so tasks already created
                // for earlier tags stay in place. For example, with tags A, B and C where B has no
                // stock, A's task exists and C is never looked up.
                foreach (var item in request.RFIDBarCode)
                {
                    //查询库存
                    BillInvnow stock =
                        _billInvnowrepository.GetSingle(p => p.RFIDBarCode == item &&
                                                             p.InvStateCode == InvState.Quality.ToString());
                    // Only stock in InvState.Quality counts. A tag whose only stock is in another
                    // state gets InvnowNotExit, with the tag prepended to the message.
                    if (stock == null)
                    {
                        res.ResCode = ResponseStatusCodeEnum.InvnowNotExit.GetHashCode();
                        res.ResMsg = item + ResponseStatusCodeEnum.InvnowNotExit.GetDescription();
                        return res.ToCamelCaseString();
                    }

                    //查询是否已经下发空轮出库任务
                    var taskInfo = _taskrepository.GetSingle(p => p.BarCode == stock.ContGrpBarCode);

                    // The duplicate check matches any task whose BarCode equals the
                    // container-group barcode, whatever its type or status. A container that
                    // already has a task cannot get a second one here.
                    if (taskInfo != null)
                    {
                        res.ResCode = ResponseStatusCodeEnum.TaskExits.GetHashCode();
                        res.ResMsg = item + ResponseStatusCodeEnum.TaskExits.GetDescription();
                        return res.ToCamelCaseString();
                    }

                    TaskRsponse modes = new TaskRsponse();
                    modes.BusType = TaskBusType.成品空轮出库.GetDescription();
                    modes.ContGrpBarCode = stock.ContGrpBarCode;
                    modes.ContGrpId = stock.ContGrpId;
                    modes.StartPoint = request.Equip;
                    modes.Size = 1;
                    // Remark carries the material code; InsertTaskIn copies it into both
                    // MaterialCode and MatCode.
                    modes.Remark = stock.MatCode;
                    var isSuccess = InsertTaskIn(modes);

                    if (!isSuccess)
                    {
                        res.ResCode = ResponseStatusCodeEnum.InsertTaskFail.GetHashCode();
                        res.ResMsg = ResponseStatusCodeEnum.InsertTaskFail.GetDescription();
                        return res.ToCamelCaseString();
                    }
                }
            }
            else if (request.BusType == 2)
            {
                foreach (var item in request.RFIDBarCode)
                {
                    //查询库存
                    BillInvnow stock =
                        _billInvnowrepository.GetSingle(p => p.RFIDBarCode == item &&
                                                             p.InvStateCode == InvState.Quality.ToString());
                    if (stock == null)
                    {
                        res.ResCode = ResponseStatusCodeEnum.InvnowNotExit.GetHashCode();
                        res.ResMsg = item + ResponseStatusCodeEnum.InvnowNotExit.GetDescription();
                        return res.ToCamelCaseString();
                    }


                    //查询是否已经下发空轮入库任务
                    var taskInfo =
                        _taskrepository.GetSingle(p => p.BarCode == stock.ContGrpBarCode);

                    if (taskInfo != null)
                    {
                        res.ResCode = ResponseStatusCodeEnum.TaskExits.GetHashCode();
                        res.ResMsg = item + ResponseStatusCodeEnum.TaskExits.GetDescription();
                        return res.ToCamelCaseString();
                    }

                    var modes = new TaskRsponse();
                    modes.BusType = TaskBusType.空轮入库.GetDescription();
                    modes.ContGrpBarCode = stock.ContGrpBarCode;
                    modes.ContGrpId = stock.ContGrpId;
                    modes.StartPoint = request.Equip;
                    modes.Size = 1;
                    modes.Remark = stock.MatCode;
                    var isSuccess = InsertTaskIn(modes);

                    if (!isSuccess)
                    {
                        res.ResCode = ResponseStatusCodeEnum.InsertTaskFail.GetHashCode();
                        res.ResMsg = ResponseStatusCodeEnum.InsertTaskFail.GetDescription();
                        return res.ToCamelCaseString();
                    }
                }
            }
            else if (request.BusType == 3)
            {
                foreach (var item in request.RFIDBarCode)
                {
                    //查询库存
                    BillInvnow stock =
                        _billInvnowrepository.GetSingle(p => p.RFIDBarCode == item &&
                                                             p.InvStateCode == InvState.Quality.ToString());
                    if (stock == null)
                    {
                        res.ResCode = ResponseStatusCodeEnum.InvnowNotExit.GetHashCode();
                        res.ResMsg = item + ResponseStatusCodeEnum.InvnowNotExit.GetDescription();
                        return res.ToCamelCaseString();
                    }


                    //查询是否已经下发空轮入库任务
                    var taskInfo = _taskrepository.GetSingle(p => p.BarCode == stock.ContGrpBarCode);

                    if (taskInfo != null)
                    {
                        res.ResCode = ResponseStatusCodeEnum.TaskExits.GetHashCode();
                        res.ResMsg = item + ResponseStatusCodeEnum.TaskExits.GetDescription();
                        return res.ToCamelCaseString();
                    }

                    var modes = new TaskRsponse();
                    modes.BusType = TaskBusType.临时空轮入库.GetDescription();
                    modes.ContGrpBarCode = stock.ContGrpBarCode;
                    modes.ContGrpId = stock.ContGrpId;
                    modes.StartPoint = request.Equip;
                    modes.Size = 1;
                    modes.Remark = stock.MatCode;
                    var isSuccess = InsertTaskIn(modes);

                    if (!isSuccess)
                    {
                        res.ResCode = ResponseStatusCodeEnum.InsertTaskFail.GetHashCode();
                        res.ResMsg = ResponseStatusCodeEnum.InsertTaskFail.GetDescription();
                        return res.ToCamelCaseString();
                    }
                }
            }
            else if (request.BusType == 4)
            {
                foreach (var item in request.RFIDBarCode)
                {
                    //查询库存
                    BillInvnow stock =
                        _billInvnowrepository.GetSingle(p => p.RFIDBarCode == item &&
                                                             p.InvStateCode == InvState.Quality.ToString());
                    if (stock == null)
                    {
                        res.ResCode = ResponseStatusCodeEnum.InvnowNotExit.GetHashCode();
                        res.ResMsg = item + ResponseStatusCodeEnum.InvnowNotExit.GetDescription();
                        return res.ToCamelCaseString();
                    }

                    //查询是否已经下发空轮入库任务
                    var taskInfo = _taskrepository.GetSingle(p => p.BarCode == stock.ContGrpBarCode);

                    if (taskInfo != null)
                    {
                        res.ResCode = ResponseStatusCodeEnum.TaskExits.GetHashCode();
                        res.ResMsg = item + ResponseStatusCodeEnum.TaskExits.GetDescription();
                        return res.ToCamelCaseString();
                    }

                    var modes = new TaskRsponse();
                    modes.BusType = TaskBusType.临时空轮入库.GetDescription();
                    modes.ContGrpBarCode = stock.ContGrpBarCode;
                    modes.ContGrpId = stock.ContGrpId;
                    modes.StartPoint = request.Equip;
                    modes.Size = 1;
                    modes.Remark = stock.MatCode;
                    var isSuccess = InsertTaskIn(modes);

                    if (!isSuccess)
                    {
                        res.ResCode = ResponseStatusCodeEnum.InsertTaskFail.GetHashCode();
                        res.ResMsg = ResponseStatusCodeEnum.InsertTaskFail.GetDescription();
                        return res.ToCamelCaseString();
                    }
                }
            }
            else
            {
                res.ResCode = ResponseStatusCodeEnum.InsertTaskFail.GetHashCode();
                // Any BusType outside 1 to 4 reports every scanned tag, joined by commas, as
                // having a wrong business type.
                res.ResMsg = "RFID：" + string.Join(',', request.RFIDBarCode) + "业务类型错误";
                return res.ToCamelCaseString();
            }
        }
        catch (Exception e)
        {
            // Exceptions thrown by the lookups or by InsertTaskIn land here and are reported as
            // InsertTaskFail. InsertTaskIn already catches its own failures inside the
            // transaction, so those come back as false rather than reaching this handler.
            _logger.LogInformation("任务下发失败：" + e.Message);
            res.ResCode = ResponseStatusCodeEnum.InsertTaskFail.GetHashCode();
            res.ResMsg = ResponseStatusCodeEnum.InsertTaskFail.GetDescription();
            return res.ToCamelCaseString();
        }


        // Reached only when every tag produced a task; it returns the SRes as constructed, with no
        // code or message set by this method.
        return res.ToCamelCaseString();
    }

    /// <summary>
    /// 添加任务【空轮入库】（生成单据）
    /// </summary>
    /// <param name="task"></param>
    /// <returns></returns>
    public bool InsertTaskIn(TaskRsponse task)
    {
        //查询容器 
        var bar = _baseContinfo.GetSingle(p => p.ContBarCode == task.ContGrpBarCode);
        // The container is found by ContBarCode equal to the container-group barcode. If there is
        // no container or warehouse, the method returns false before any transaction is opened.
        if (bar == null) return false;

        //查询仓库
        var warehouse = _basewarehouserepository.GetSingle(p => p.Id == bar.WarehouseId);
        if (warehouse == null) return false;

        try
        {
            string Tunnel = "";
            string Device = "";
            // Only start points "1025", "1023" and "1021" set a tunnel and device (TY3/SRM3,
            // TY2/SRM2, TY1/SRM1). The checks are separate ifs, but the values differ, so at most
            // one matches. Any other start point leaves Tunnel and Device as empty strings.
            if (task.StartPoint == "1025")
            {
                Tunnel = "TY3";
                Device = "SRM3";
            }

            if (task.StartPoint == "1023")
            {
                Tunnel = "TY2";
                Device = "SRM2";
            }

            if (task.StartPoint == "1021")
            {
                Tunnel = "TY1";
                Device = "SRM1";
            }

            WCS_TaskInfo model = new WCS_TaskInfo();
            model.Status = TaskStatus.TaskCreate;
            model.Type = TaskType.WarehousingTaskTy;
            model.Priority = 0;
            model.Device = Device;
            model.SrmStation = task.StartPoint;
            // The start point fills SrmStation, AddrFrom and WorkBench alike; AddrTo is left
            // empty.
            model.AddrFrom = task.StartPoint;
            model.BarCode = task.ContGrpBarCode;
            model.StartTime = DateTime.Now;
            model.AddWho = "wms";
            model.WarehouseCode = warehouse.Code;
            model.Enabled = true;
            model.WorkBench = task.StartPoint;
            model.AddrTo = "";
            model.Floor = 2;
            model.Tunnel = Tunnel;
            model.PalletType = 1;
            model.AddTime = DateTime.Now;
            model.EditTime = DateTime.Now;
            model.MaterialCode = task.Remark;
            model.MatCode = task.Remark;
            // The BusType description chosen by PdaInsertTask is what tells these tasks apart. The
            // detail's Desc text below is the same for every BusType.
            model.BusType = task.BusType;
            // The transaction covers all three inserts. Any exception rolls back the task, the
            // WCS_TaskOld copy and the detail row together, and the method returns false.
            _db.BeginTran();
            // InsertReturnEntity gives back the stored task, and its ID links the detail row
            // through ParentTaskCode. The detail therefore has to be built after this insert.
            WCS_TaskInfo rep = _taskrepository.InsertReturnEntity(model);
            // The WCS_TaskOld row is an AutoMapper projection of the inserted task, including its
            // ID, written through InsertableSplitTable.
            WCS_TaskOld m = _mapper.Map<WCS_TaskOld>(rep);
            _wcstaskoldrepository.InsertableSplitTable(m);
            var detail = new WCS_TaskDtl()
            {
                ID = Guid.NewGuid(),
                CurPoint = task.StartPoint,
                AddTime = DateTime.Now,
                AddWho = "wms",
                Enabled = true,
                ParentTaskCode = rep.ID,
                Desc = task.StartPoint + "空轮入库",
            };
            _taskdetailrepository.InsertableSplitTable(detail);
            _db.CommitTran();
        }
        catch (Exception e)
        {
            _db.RollbackTran();
            _logger.LogInformation("任务下发失败：" + e.Message);
            return false;
        }

        return true;
    }

    /// <summary>
    /// 生产物料单获取
    /// </summary>
    /// <param name="request"></param>
    /// <returns></returns>
    public List<BillPushinfo> GetPushDatelistAuto(PushDate request)
    {
        // The request argument is not used. The query returns at most one row: the oldest by
        // AddTime among rows whose PostResult is not 1 and whose PostQty is 5 or less. When no row
        // qualifies, the list is empty.
        var result = _billPushinforepository
            .GetList(p => p.PostResult != 1 && p.PostQty <= 5)
            .OrderBy(p => p.AddTime)
            .Take(1)
            .ToList();

        return result;
    }

    public List<BillPushinfo> GetPushDatelistMannel(PushDate request)
    {
        // Returns every row whose CLBarCode appears in request.CLBarCode and whose PostResult is
        // not 1, with no ordering or limit. An empty barcode list yields an empty result.
        var result = _billPushinforepository
            .GetList(p => p.PostResult != 1 && request.CLBarCode.Contains(p.CLBarCode))
            .ToList();

        return result;
    }

    /// <summary>
    /// 修改生产物料状态
    /// </summary>
    /// <returns></returns>
    public bool UpdatePushModelColumns(UpdateModelColumns<BillPushinfo> updateModel)
    {
        // Both the columns to set and the row filter come from the caller's expressions. The
        // return value is the repository's Update result, unchanged.
        var result = _billPushinforepository.Update(updateModel.Columns, updateModel.WhereExpression);

        return result;
    }

    /// <summary>
    /// 添加容器基础信息
    /// </summary>
    /// <param name="code"></param>
    /// <returns></returns>
    private bool InsertContInfo(string code)
    {
        // Builds an empty-container record with a fixed warehouse id, type Container, name "空容器"
        // and fixed print and weight quantities. Any exception from the insert is swallowed, and
        // the method returns false.
        try
        {
            BaseContinfo model = new BaseContinfo();
            model.ContBarCode = code;
            model.TypeCode = ContainerType.Container.ToString();
            model.PrintQty = 1;
            model.WarehouseId = 1668442390064664576;
            model.Name = "空容器";
            model.WeightQty = 158;
            _baseContinfo.Insert(model);
        }
        catch (Exception e)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 上下料任务下发
    /// </summary>
    /// <param name="request"></param>
    /// <returns></returns>
    public string AgvCarryTaskInfo(AgvTaskInfoRequest request)
    {
        SRes res = new SRes();
        try
        {
            // Unlike InsertTaskIn, no stock, container or duplicate check is made. Each call
            // creates a TransTask from StartEquip to EndEquip in warehouse "hjhouse".
            WCS_TaskInfo model = new WCS_TaskInfo();
            model.Status = TaskStatus.TaskCreate;
            model.Type = TaskType.TransTask;
            model.Priority = 0;
            model.Device = "srm";
            model.SrmStation = "";
            model.AddrFrom = request.StartEquip;
            // The barcode is the current local time formatted to 18 digits (year through
            // ten-thousandths of a second). Two calls therefore get different barcodes only if
            // they fall in different tenth-of-millisecond ticks.
            model.BarCode = DateTime.Now.ToString("yyyyMMddHHmmssffff");
            model.StartTime = DateTime.Now;
            model.AddWho = "wms";
            model.WarehouseCode = "hjhouse";
            model.Enabled = true;
            model.WorkBench = request.StartEquip;
            model.AddrTo = request.EndEquip;
            model.Floor = 1;
            model.PalletType = 1;

            // The same three-record pattern as InsertTaskIn is used. The detail row needs rep.ID,
            // and a failure rolls all three back.
            _db.BeginTran();
            WCS_TaskInfo rep = _taskrepository.InsertReturnEntity(model);
            WCS_TaskOld m = _mapper.Map<WCS_TaskOld>(rep);
            _wcstaskoldrepository.InsertableSplitTable(m);
            var detail = new WCS_TaskDtl()
            {
                ID = Guid.NewGuid(),
                CurPoint = request.StartEquip,
                AddTime = DateTime.Now,
                AddWho = "wms",
                Enabled = true,
                ParentTaskCode = rep.ID,
                Desc = request.StartEquip + "AGV空轮搬运任务",
            };
            _taskdetailrepository.InsertableSplitTable(detail);
            _db.CommitTran();
        }
        catch (Exception e)
        {
            _db.RollbackTran();
            _logger.LogInformation("AGV搬运任务下发失败：" + e.Message);
            res.ResCode = ResponseStatusCodeEnum.InsertTaskFail.GetHashCode();
            res.ResMsg = ResponseStatusCodeEnum.InsertTaskFail.GetDescription();
            // On failure the caller gets InsertTaskFail. On success it gets the SRes as
            // constructed.
            return res.ToCamelCaseString();
        }

        return res.ToCamelCaseString();
    }
}
