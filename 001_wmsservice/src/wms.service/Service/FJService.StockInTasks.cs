/*
 * Holds the checks and write operations the sorting warehouse service runs when pallets are
 * stocked in or sent out by hand. The check methods each query one repository and return an SRes
 * whose ResCode is either Success or a specific error code with a message. CreateStock,
 * CreateInvFlow and CreateStockInWcsTask write inventory, inventory-flow and WCS task records.
 * ManualTask builds outbound tasks for a list of storage cells and updates cell and inventory
 * state along the way. The task-writing methods share the injected _db connection and bracket
 * their inserts with BeginTran, then CommitTran or RollbackTran, so a failure leaves no partial
 * rows.
 */
using AutoMapper;
using Microsoft.Extensions.Logging;
using SqlSugar;
using System;
using System.Collections.Generic;
using System.Linq;
using wms.dto;
using wms.dto.request;
using wms.dto.request.fj;
using wms.dto.response;
using wms.service.IService;
using wms.sqlsugar;
using wms.sqlsugar.model;
using wms.sqlsugar.model.fj;
using wms.util.Check;
using wms.util.Ext;
using WCS.Entity.fj;

namespace wms.service.Service
{
  public partial class FJService : IFJService
    {
        /// <summary>
        /// Copies an inventory row into a flow record with AutoMapper, stamps the current time and
        /// a fresh id from IdFactory, and inserts it. The SRes returned has no code assigned here
        /// and does not reflect the insert result.
        /// </summary>
        public SRes CreateInvFlow(BillInvnow bar)
        {
            SRes res = new SRes();
            var flow = _mapper.Map<BillInvflow>(bar);
            flow.AddTime = DateTime.Now;
            flow.Id = IdFactory.NewId();
            _billInvflow.Insert(flow);
            return res;
        }

        /// <summary>
        /// 判断货位里分拣库区是否还有空余非禁用的存储双联轮货位。
        /// </summary>
        /// <returns></returns>
        public SRes IsThereAnySpaceVacancy()
        {
            var res = new SRes();
            // Counts cells that are not stopped (IsStop 0), are in EmptyLocation state and have
            // Size 2. At least two such cells are required. With exactly one free cell, count is 1
            // and the method returns FjShelfIsfull.
            int count = _basewarecellrepository.GetList(p => p.IsStop == 0 && p.StateNum == FjLocationState.EmptyLocation && p.Size == 2).Count();
            if (count < 2)
            {
                // For an int-backed enum, GetHashCode yields its numeric value, which is used here
                // as the response code.
                res.ResCode = ResponseStatusCodeEnum.FjShelfIsfull.GetHashCode();
                res.ResMsg = ResponseStatusCodeEnum.FjShelfIsfull.GetDescription();
                return res;
            }
            res.ResCode = ResponseStatusCodeEnum.Success.GetHashCode();
            return res;
        }

        public SRes CheckWareCode(string wareCode)
        {
            var res = new SRes();

            // An unknown warehouse code gives CheckWarecodeIsNo. Any match counts as valid.
            var warehouse = _basewarehouserepository.GetSingle(p => p.Code == wareCode);
            if (warehouse == null)
            {
                res.ResCode = ResponseStatusCodeEnum.CheckWarecodeIsNo.GetHashCode();
                res.ResMsg = ResponseStatusCodeEnum.CheckWarecodeIsNo.GetDescription();
                return res;
            }
            res.ResCode = ResponseStatusCodeEnum.Success.GetHashCode();
            return res;
        }


        public SRes CheckNoFinishTask(string PalletCode)
        {
            var res = new SRes();
            // Looks in the split history task table for a record with this barcode whose status is
            // below Completed. The SplitTable selector limits the search to the first two tables
            // it yields. First takes one match or null.
            var task = _wcstaskoldrepository.AsQueryable().Where(p => p.BarCode == PalletCode && p.Status < TaskStatus.Completed).SplitTable(p => p.Take(2)).First();
            if (task != null && task.Id > 0)
            {
                // Every listed task type rejects the request with CheckHaveTask and a
                // type-specific message. A type not listed falls through to Success.
                switch (task.Type)
                {
                    case TaskType.Full:
                        res.ResCode = ResponseStatusCodeEnum.CheckHaveTask.GetHashCode();
                        res.ResMsg = PalletCode + "该号组盘任务还未完成，请先完成组盘任务";
                        return res;
                    case TaskType.Half:
                        // The query already guarantees Status is below Completed. Only the numeric
                        // status separates an in-progress half-pallet task (above 1) from one that
                        // is merely created. For example, status 1 gives the "already created, do
                        // not apply again" message. Both branches return the same code.
                        if ((int)task.Status > 1 && task.Status < TaskStatus.Completed)
                        {
                            res.ResCode = ResponseStatusCodeEnum.CheckHaveTask.GetHashCode();
                            res.ResMsg = PalletCode + "已有进行中任务，请检查托盘条码是否重复";
                            return res;
                        }

                        res.ResCode = ResponseStatusCodeEnum.CheckHaveTask.GetHashCode();
                        res.ResMsg = PalletCode + "任务已创建，请勿重复申请";
                        return res;
                    case TaskType.Out:
                        res.ResCode = ResponseStatusCodeEnum.CheckHaveTask.GetHashCode();
                        res.ResMsg = PalletCode + "该号出库任务还未完成，请先完成出库任务";
                        return res;
                    case TaskType.Move:
                        res.ResCode = ResponseStatusCodeEnum.CheckHaveTask.GetHashCode();
                        res.ResMsg = PalletCode + "该号移库任务还未完成，请先完成移库任务";
                        return res;
                    case TaskType.Transport:
                        res.ResCode = ResponseStatusCodeEnum.CheckHaveTask.GetHashCode();
                        res.ResMsg = PalletCode + "该号输送任务还未完成，请先完成输送任务";
                        return res;
                    case TaskType.InitEmptyWheel:
                        res.ResCode = ResponseStatusCodeEnum.CheckHaveTask.GetHashCode();
                        res.ResMsg = PalletCode + "该号空轮初始化任务还未完成，请先完成空轮初始化任务";
                        return res;
                }
            }
            // Reached when no open task exists, or when its type is not one of the cases above.
            res.ResCode = ResponseStatusCodeEnum.Success.GetHashCode();
            return res;
        }


        /// <summary>
        /// 检测库存号是否在库存里
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public SRes CheckInvnow(string code)
        {
            var res = new SRes();

            // Fetches the inventory row for this container barcode. A missing row passes the
            // check.
            var isActiveCode = _billInvnowrepository.GetSingle(p => p.ContGrpBarCode == code);

            // The in-warehouse state is compared through FJInvState, and the outbound state below
            // through InvState. Both compare by the enum name as a string, so a row in any other
            // state passes.
            if (isActiveCode != null && isActiveCode.InvStateCode == FJInvState.Warehousing.ToString())
            {
                res.ResCode = ResponseStatusCodeEnum.CheckHaveCode.GetHashCode();
                res.ResMsg = code + "该托盘号已在库中，请检查托盘号是否重复";
                return res;
            }
            if (isActiveCode != null && isActiveCode.InvStateCode == InvState.Outbound.ToString())
            {
                res.ResCode = ResponseStatusCodeEnum.CheckHaveCode.GetHashCode();
                res.ResMsg = code + "该托盘号存在出库中任务，请检查上一个任务是否已经完成";
                return res;
            }

            res.ResCode = ResponseStatusCodeEnum.Success.GetHashCode();
            return res;
        }


        /// <summary>
        /// 创建分拣库存
        /// </summary>
        /// <param name="barList"></param>
        /// <param name="containerBarcode"></param>
        /// <param name="containerType"></param>
        /// <returns></returns>
        public SRes<BillInvnow> CreateStock(List<BillInvinit> barList, string containerBarcode, FJContainerType containerType)
        {
            var res = new SRes<BillInvnow>();

            // An empty container barcode is rejected before anything is written.
            if (string.IsNullOrEmpty(containerBarcode))
            {
                res.ResCode = ResponseStatusCodeEnum.NoBindStateBarCode.GetHashCode();
                res.ResMsg = ResponseStatusCodeEnum.NoBindStateBarCode.GetDescription();
                return res;
            }
            //预先初始化库存信息
            var stockList = _mapper.Map<List<BillInvnow>>(barList);
            // Each mapped row gets its own id and timestamp. This must happen before InsertRange,
            // because the same objects are returned to the caller at the end.
            foreach (var stock in stockList)
            {
                stock.AddTime = DateTime.Now;
                stock.Id = IdFactory.NewId();
            }
            // A false result from InsertRange becomes InsystemThrodException with a custom
            // message.
            if (!_billInvnowrepository.InsertRange(stockList))
            {
                res.ResCode = ResponseStatusCodeEnum.InsystemThrodException.GetHashCode();
                res.ResMsg = "托盘库存信息存储失败";
                return res;
            }

            res.ResCode = ResponseStatusCodeEnum.Success.GetHashCode();
            // The list returned holds the ids generated above, so callers can link later records
            // to these rows.
            res.ResDataList = stockList;
            return res;
        }


        /// <summary>
        /// 分拣创建WCS任务
        /// </summary>
        /// <param name="reqDto"></param>
        /// <returns></returns>
        public SRes<WCS_TaskInfo> CreateStockInWcsTask(FJCreateStockInWcsTaskRequest reqDto)
        {

            var res = new SRes<WCS_TaskInfo>();

            // Builds a task in Record state from the request. The destination is fixed to "SRM",
            // and the equipment code from the request is the source.
            var wcsTask = new WCS_TaskInfo()
            {
                Type = reqDto.Type,
                Status = TaskStatus.Record,
                Priority = 0,
                Device = "",
                SrmStation = "",
                AddrFrom = reqDto.EquCode, //设备号
                AddrTo = "SRM",
                LastInteractionPoint = "",
                BarCode = reqDto.ContGrpBarCode, //托盘号/料箱容器号
                Floor = reqDto.Floor,
                Length = reqDto.Qty,
                AddTime = DateTime.Now,
                StartTime = DateTime.Now,
                DocID = 0, //单据ID
                WorkOrder = reqDto.DocCode, //组盘单号/出库单号/移库单号/盘点单号
                PalletType = 1, //托盘规格
                ProdLine = 0, //线体信息
                AddWho = "WMS",
                WarehouseCode = reqDto.WarehouseCode,
                Enabled = true,
                Height = reqDto.Height, //物料高度
                MatCode = reqDto.MatCode, //物料
                BusType = reqDto.BusType,//业务类型
            };

            // The history copy is mapped before the insert, so its Id is not yet known. It is set
            // from the inserted entity on the next lines.
            var taskold = _mapper.Map<WCS_TaskOld>(wcsTask);
            try
            {
                // The live task, its split-table history copy and its first detail row are
                // inserted in one transaction. An exception in any of them rolls back all three.
                _db.BeginTran();
                var wcsTask1 = _taskrepository.InsertReturnEntity(wcsTask);
                taskold.Id = wcsTask1.ID;
                _wcstaskoldrepository.InsertableSplitTable(taskold);

                // The detail row is linked to its task through ParentTaskCode, using the
                // database-generated task ID.
                var taskDetails = new WCS_TaskDtl()
                {
                    ID = Guid.NewGuid(),
                    CurPoint = reqDto.EquCode, //设备号
                    AddTime = DateTime.Now,
                    AddWho = "WMS",
                    Enabled = true,
                    ParentTaskCode = wcsTask1.ID, //前端根据任务号获取详细
                    Desc = reqDto.EquCode + "任务生成"
                };
                _taskdetailrepository.InsertableSplitTable(taskDetails);
                _db.CommitTran();
                // ResData is filled only after the commit succeeds. On success, no ResCode is
                // assigned in this method.
                res.ResData = wcsTask1;
            }
            catch (Exception e)
            {
                _db.RollbackTran();
                res.ResCode = ResponseStatusCodeEnum.InsystemThrodException.GetHashCode();
                res.ResMsg = ResponseStatusCodeEnum.InsystemThrodException.GetDescription();
                // Logs the full exception text, including the stack trace, at Information level.
                _logger.LogInformation("保存任务异常：" + e?.ToString());
               return res;
            }
            return res;
        }




        /// <summary>
        /// Returns the SRes serialized with camel-case names, not the object itself. Every exit
        /// path goes through ToCamelCaseString.
        /// </summary>
        public string ManualTask(FJManualTaskRequest request)
        {
            SRes res= new SRes();
            // An empty location list is rejected before any transaction is opened.
            if (!request.Location.Any())
            {

                res.ResCode = ResponseStatusCodeEnum.InsystemThrodException.GetHashCode();
                res.ResMsg = "货位"+ResponseStatusCodeEnum.InsystemThrodException.GetDescription();
                return res.ToCamelCaseString();
            }
            try
            {
                // All locations share one transaction, so the request succeeds or fails as a
                // whole. For example, with locations A (valid) then B (unknown), A's cell,
                // inventory, flow and task writes are rolled back, and the error names B.
                _db.BeginTran();
                foreach (var item in request.Location)
                {
                    //获取货位信息
                    var location = _basewarecellrepository.GetSingle(p => p.Code == item);
                    if (location == null)
                    {
                        res.ResCode = ResponseStatusCodeEnum.FjCodeIsNo.GetHashCode();
                        res.ResMsg = item +ResponseStatusCodeEnum.FjCodeIsNo.GetDescription();
                        _db.RollbackTran();
                        return res.ToCamelCaseString();
                    }
                    // Only cells holding material can be emptied. Each rejected cell rolls back
                    // explicitly before returning.
                    if (location.StateNum != FjLocationState.Hasmaterial)
                    {
                        res.ResCode = ResponseStatusCodeEnum.CheckHaveCode.GetHashCode();
                        res.ResMsg =  item + ResponseStatusCodeEnum.CheckHaveCode.GetDescription() + "货位状态不满足出库条件";
                        _db.RollbackTran();
                        return res.ToCamelCaseString();
                    }
                    if (location.IsStop == 1)
                    {
                        res.ResCode = ResponseStatusCodeEnum.CheckHaveCode.GetHashCode();
                        res.ResMsg = ResponseStatusCodeEnum.CheckHaveCode.GetDescription() + item + "被禁用";
                        _db.RollbackTran();
                        return res.ToCamelCaseString();
                    }
                    // Finds the stock for the pallet recorded on the cell, but only if it is in
                    // Stocking state. A pallet in any other state therefore shows up as
                    // FjCodeIsNo.
                    var stock = _billInvnowrepository.GetFirst(p => p.ContGrpBarCode == location.ContGrpBarCode && p.InvStateCode == InvState.Stocking.ToString());
                    if (stock == null)
                    {
                        res.ResCode = ResponseStatusCodeEnum.FjCodeIsNo.GetHashCode();
                        res.ResMsg = ResponseStatusCodeEnum.FjCodeIsNo.GetDescription();
                        _db.RollbackTran();
                        return res.ToCamelCaseString();
                    }
                    if (stock.InvStateCode != InvState.Stocking.ToString())
                    {
                        res.ResCode = ResponseStatusCodeEnum.CheckHaveCode.GetHashCode();
                        res.ResMsg = item + "组盘状态不是已入库";
                        _db.RollbackTran();
                        return res.ToCamelCaseString();
                    }

                    WCS_TaskInfo wcsTask = new WCS_TaskInfo();
                    wcsTask.Status = TaskStatus.Record;
                    wcsTask.Type = TaskType.Out;
                    wcsTask.Priority = 0;
                    // The device name is "SRM" followed by the cell's tunnel, so tunnel 3 gives
                    // "SRM3". The floor is fixed at 2.
                    wcsTask.Device = "SRM" + location.Tunnel;
                    wcsTask.AddrFrom = item;
                    wcsTask.AddrTo = request.AddTo;
                    wcsTask.BarCode = stock.ContGrpBarCode;
                    wcsTask.StartTime = DateTime.Now;
                    wcsTask.AddTime = DateTime.Now;
                    wcsTask.EditTime = DateTime.Now;
                    wcsTask.AddWho = "WMS";
                    wcsTask.WarehouseCode = location.WarehouseCode;
                    wcsTask.Enabled = true;
                    wcsTask.Floor = 2;
                    wcsTask.Tunnel = location.Tunnel.ToString();
                    wcsTask.PalletType = 1;
                    wcsTask.Length = stock.LengthQty;
                    wcsTask.MaterialCode = stock.MatCode;
                    wcsTask.OutType = OutTypeEnum.Manual;
                    wcsTask.BusType = FJTaskBusType.manual.GetDescription();

                    //更新货位货物状态为已出库
                    _basewarecellrepository.UpdateSetColumnsTrue(p => new BaseWarecell() { StateNum = FjLocationState.Outlibrary, EditTime = DateTime.Now }, p => p.Code == item);
                    //更新库存
                    _billInvnowrepository.UpdateSetColumnsTrue(p => new BillInvnow() { InvStateCode = InvState.Outbound.ToString(), EditTime = DateTime.Now }, p => p.ContGrpBarCode == stock.ContGrpBarCode);
                    //增加库存异动
                    var flow = _mapper.Map<BillInvflow>(stock);
                    flow.Id = IdFactory.NewId();
                    flow.InvStateCode = InvState.Outbound.ToString();
                    flow.EditTime= DateTime.Now;
                    _billInvflow.Insert(flow);
                    //增加任务
                    var task = _taskrepository.InsertReturnEntity(wcsTask);
                    var taskold = _mapper.Map<WCS_TaskOld>(task);
                    _wcstaskoldrepository.InsertableSplitTable(taskold);
                    // The detail row records the source cell as the current point. Its description
                    // is the OutType name, here Manual.
                    var detail = new WCS_TaskDtl()
                    {
                        ID = Guid.NewGuid(),
                        CurPoint = item,
                        AddTime = DateTime.Now,
                        AddWho = "wms",
                        Enabled = true,
                        ParentTaskCode = task.ID,
                        Desc = task.OutType.ToString()
                    };
                                _taskdetailrepository.InsertableSplitTable(detail);
                }
                // A single commit runs after every location has been processed.
                _db.CommitTran();
            }
            catch (Exception e)
            {
                // Only the exception message is logged here, not the stack trace.
                _db.RollbackTran(); //失败事务回滚
                _logger.LogInformation("手动出库异常：" + e.Message);
                res.ResCode = ResponseStatusCodeEnum.InsystemThrodException.GetHashCode();
                res.ResMsg = ResponseStatusCodeEnum.InsystemThrodException.GetDescription();
                return res.ToCamelCaseString();
            }
            // On success, the returned string carries whatever ResCode the SRes had when it was
            // constructed, because none is set in this path.
            return res.ToCamelCaseString(); ;
        }



    }
}
