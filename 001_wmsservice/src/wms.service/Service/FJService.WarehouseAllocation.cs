/*
 * Creates inbound storage tasks for spools and records the resulting WCS task in Redis.
 * PalletizingCreateseErrorTasks builds a generated "Error" barcode for equipment-reported spools.
 * It checks the material, any pending WCS task, inventory conflicts and the BOM setup. It then
 * inserts an inventory row and a spool transit row, and calls CreateStockInWcsTask in one database
 * transaction. AllocationWarehouseSort takes a scanned container code and runs container and task
 * checks. It picks a warehouse from the machine configuration of the spool's work order, adds an
 * inventory row when missing and requests the same kind of WCS task. Both methods write the new
 * task id and warehouse code to Redis only after the transaction commits.
 */
using AutoMapper;
using CSRedis;
using Newtonsoft.Json;
using Snowflake.Core;
using System;
using System.Linq;
using wms.dataservice;
using wms.dataservice.fj;
using Wms.Dto;
using Wms.Dto.fj.Apple;
using Wms.Dto.fj.app;
using WMS.Dto.fj.cloud;
using wms.dto;
using wms.dto.model;
using WMS.Dto.model.fj;
using WMS.Entity.fj;
using wms.dto.request;
using wms.dto.request.fj;
using wms.dto.response;
using wms.dto.response.fj;
using wms.service.IService;
using wms.sqlsugar;
using SqlSugar;
using wms.util.Check;
using WCS.Entity.fj;
using wms.util.Ext;
using System.Linq.Expressions;
using wms.dto.model.fj;
using wms.dataservice.fj.Apple;
using wms.dto.fj.Apple;
using wms.sqlsugar.model.fj;
using wms.util;
using Castle.Core.Internal;

namespace wms.service.Service
{
    public partial class FJService: IFJService
    {
        /// <summary>
        /// Creates a stock-in task for an abnormal spool reported by equipment reqDto.EquNo, with
        /// reqDto.Type selecting the error material and pallet side; returns the first failing
        /// check as the response, or the task creation result.
        /// </summary>
        public wms.dto.response.SRes PalletizingCreateseErrorTasks(wms.dto.request.fj.PalletizingCreateseErrorTasksRequest reqDto)
        {
            IWMSResponse res = new wms.dto.response.SRes();
            // The material code is derived from the type, e.g. Type "9" gives "Error9"; that code
            // must exist as a base material, otherwise MAT_NOTFOUND is returned.
            string matCode = "Error" + reqDto.Type;
            var mat = _basematerrepository.GetSingle(p => p.Code == matCode);
            if (mat == null)
            {
                res.ResCode = wms.dto.ResponseStatusCodeEnum.MAT_NOTFOUND.GetHashCode();
                res.ResMsg = ((wms.dto.ResponseStatusCodeEnum)wms.dto.ResponseStatusCodeEnum.MAT_NOTFOUND).GetDescription();
                return (wms.dto.response.SRes)res;
            }

            // Looks for an open WCS task (Status below 99) with this error material from the same
            // equipment, searching only the first three split tables that SqlSugar offers.
            WCS_TaskOld wcstask = _wcstaskoldrepository.AsQueryable().SplitTable(tabs => tabs.Take(3)).Where(p => p.MatCode == matCode && p.AddrFrom== reqDto.EquNo && (int)p.Status<99).First();
            // Only a found task whose Status is 0 or 1 blocks a new one; open tasks with Status 2
            // to 98 let the request continue.
            if(wcstask!=null && (int)wcstask.Status<2)
            {
                res.ResCode = wms.dto.ResponseStatusCodeEnum.因机械故障无法完成搬运任务.GetHashCode();
                res.ResMsg = string.Format("{0}已有新建任务，需优先处理任务{1}",reqDto.EquNo, wcstask.Id); 
                return (wms.dto.response.SRes)res;
            }

            // A fresh snowflake id makes each barcode unique, e.g. Type "9" and id 123456 give
            // "Error9123456"; the same string is used as the spool, HW and container group barcode
            // below.
            string spoolCode = string.Format("Error{0}{1}", reqDto.Type,IdFactory.GetInstance().NextId());           

            // The transit record has no bill or work order and zero sort values, so the WCS
            // request below carries an empty DocCode.
            BillSpoolTrans spool = new BillSpoolTrans();
            spool.ConBarCode = spoolCode;
            spool.BillCode = "";
            spool.WorkOrder = "";
            spool.MatCode = matCode;
            spool.WarehouseCode = reqDto.WarehouseCode;
            spool.WarehouseSort = 0;
            spool.LocSort = 0;
            spool.ConveyorSort = 0;
            spool.Direct = "";
            spool.ErrType = 0;
            spool.AddTime = DateTime.Now;
            spool.EditTime = DateTime.Now;
            spool.AddWho = "wms";
            spool.EditWho = "wms";

            // The generated barcode is checked against current inventory: an 在库 row or a 预约出库 row
            // rejects the request with a specific message.
            var amt = _billInvnowrepository.GetSingle(p => p.HWBarCode == spoolCode);
            if(amt!=null && amt.InvStateCode==wms.dto.InvState.在库.ToString())
            {
                res.ResCode = ((wms.dto.ResponseStatusCodeEnum)wms.dto.ResponseStatusCodeEnum.因机械故障无法完成搬运任务).GetHashCode();
                res.ResMsg = "该工字轮条码号已在库中，请检查RFID号是否重复";
                return (wms.dto.response.SRes)res;
            }

            if (amt != null && amt.InvStateCode == wms.dto.InvState.预约出库.ToString())
            {
                res.ResCode = ((wms.dto.ResponseStatusCodeEnum)wms.dto.ResponseStatusCodeEnum.因机械故障无法完成搬运任务).GetHashCode();
                res.ResMsg = "该工字轮条码号存在出库中任务，请检查上一个任务是否已经完成";
                return (wms.dto.response.SRes)res;
            }

            // Any existing init-inventory row with this barcode rejects the request, whatever its
            // state.
            var pp = _billInvinitrepository.GetFirst(p => p.HWBarCode == spoolCode);
            if(pp!=null)
            {
                res.ResCode = ((wms.dto.ResponseStatusCodeEnum)wms.dto.ResponseStatusCodeEnum.因机械故障无法完成搬运任务).GetHashCode();
                res.ResMsg = pp.HWBarCode + "已使用请检查条码是否重复";
                return (wms.dto.response.SRes)res;
            }

            // The comparison is on the raw string: only Type exactly "9" keeps 正面; any other
            // value, including "09", uses 空垛反面.
            wms.dto.FJPalletType fjPalletType = FJPalletType.正面;
            if (reqDto.Type != "9")
            {
                fjPalletType = FJPalletType.空垛反面;
            }

            DateTime sTime = DateTime.Now;

            // The first BOM set detail for the error material identifies the stack header, whose
            // ProMaterCode gives the product material recorded on the inventory row.
            var stackdetail=_billBomsetinfoRepository.GetFirst(p => p.MatCode == matCode);
            if (stackdetail == null)
            {
                res.ResCode = ((wms.dto.ResponseStatusCodeEnum)wms.dto.ResponseStatusCodeEnum.因机械故障无法完成搬运任务).GetHashCode();
                res.ResMsg = "请配置"+ reqDto.Type + "工字轮对应的异常垛形";
                return (wms.dto.response.SRes)res;
            }

            var stack = _BillBomsetgrpRepository.GetSingle(p => p.Id == stackdetail.BomSetHdrId);
            var promate = _basematerrepository.GetSingle(p => p.Code == stack.ProMaterCode);
            // The warehouse is resolved by the request's warehouse code; if it is not found the
            // inventory row gets WarehouseId 0.
            var ware = _basewarehouserepository.GetSingle(p => p.Code == spool.WarehouseCode);

            //库存
            BillInvinit inv = new BillInvinit
            {
                InvBarCode = "",
            };
            inv.WarehouseId = ware != null ? ware.Id : 0;
            inv.ExecStateCode = wms.dto.InvLockState.未锁.ToString();
            inv.ExecDocsNo = "";
            inv.ExecDocsRowNo = "";
            inv.ExecDocsTypeCode = "";
            inv.InvInOut = wms.dto.FJInvInOutType.入库;
            inv.ExecWho = "WMS";
            inv.EditTime = DateTime.Now;
            // The row starts as 预约入库 (reserved for inbound) and unlocked; the later task flow is
            // expected to move it on.
            inv.InvStateCode = wms.dto.InvState.预约入库.ToString();
            inv.InDocsNo = "";
            inv.InDocsRowNo = "";
            inv.SuppCode = "";
            inv.BomDocsNo = stack.BomCode;
            inv.BomSetId = stack.Id;
            inv.SetGrpCode = stack.Code;
            inv.BomMatCode = promate.Code;
            inv.BomMatId = promate.Id;
            inv.BomMatName = promate.Name;
            inv.MatId = mat.Id;
            inv.MatCode = mat.Code;
            inv.MatName = mat.Name;
            inv.LengthQty = 0;
            inv.TareWQty = 0;
            inv.ProductTime = sTime;
            inv.RFIDBarCode = "";
            inv.ProductLineNo =reqDto.EquNo;
            inv.Grade = "";
            inv.HWBarCode = spoolCode;
            inv.HWTypeCode = reqDto.Type;
            inv.ContGrpBarCode = spoolCode;
            inv.ContGrpType = FJContGrpType.工字轮;
            // Each abnormal spool gets a new container group id, independent of the barcode.
            inv.ContGrpId = IdFactory.NewId();
            inv.IsFast = false;
            inv.IsRework = false;
            inv.CLBarCode = "";
            inv.Size = 1;
            inv.AddTime = DateTime.Now;
            inv.BackReason = "";
            inv.IsBack = false;
            inv.SilkTypeCode = "";
            inv.IsCore = false;
            inv.PalletType = fjPalletType;
            try
            {
                // The request asks for one unit on floor 2 as a 二次分配 task, with the reporting
                // equipment as EquCode.
                FJCreateStockInWcsTaskRequest reqwcs = new FJCreateStockInWcsTaskRequest
                {
                    BusType = wms.dto.FJTaskBusType.异常卷入库.GetDescription(),
                    ContGrpBarCode = spoolCode,
                    Qty = 1,
                    WarehouseCode = spool.WarehouseCode,
                    Floor = 2,
                    MatCode = spool.MatCode,
                    EquCode = reqDto.EquNo,
                    Type = wms.dto.TaskType.二次分配,
                    DocCode = spool.WorkOrder
                };
                // The transaction spans both inserts and CreateStockInWcsTask, so a non-200 result
                // or an exception discards the inventory and transit rows together.
                _db.BeginTran();

                //库存
                _billInvinitrepository.InsertReturnEntity(inv);
                //条码描述
                _billSpoolTransrepository.InsertReturnEntity(spool);
                var r = CreateStockInWcsTask(reqwcs);
                if (r.ResCode != 200)
                {
                    _db.RollbackTran();
                    res.ResCode = r.ResCode;
                    res.ResMsg = r.ResMsg;
                    return (wms.dto.response.SRes)res;
                }
                else
                {
                    _db.CommitTran();
                    // Example key: EquNo "L1" and Type "9" give "ErrorTasks:L1:9"; a later request
                    // for the same equipment and type overwrites the stored value.
                    string key = "ErrorTasks:" + reqDto.EquNo+":"+ reqDto.Type;
                    var val = new MainlineDiversion { TaskId = r.ResData.ID, WarehouseCode = spool.WarehouseCode };
                    string strValue = JsonConvert.SerializeObject(val);
                    RedisHelper.Set(key, strValue);
                }
            }
            catch (Exception ex)
            {
                // Any exception rolls back the transaction and returns the full exception text as
                // the message.
                _db.RollbackTran();
                res.ResCode = wms.dto.ResponseStatusCodeEnum.因机械故障无法完成搬运任务.GetHashCode();
                res.ResMsg = ex.ToString();
            }
            return (wms.dto.response.SRes)res;
        }
        /// <summary>
        /// Assigns a warehouse to the spool with container code, based on the machines configured
        /// for its work order, and creates the inbound WCS task for it.
        /// </summary>
        public wms.dto.response.SRes AllocationWarehouseSort(string code)
        {
            IWMSResponse res = new wms.dto.response.SRes();

            // When no transit row exists, one is inserted with fixed work order and material
            // values and then read back, so the machine lookup below uses that work order.
            var spoolTrans = _billSpoolTransrepository.GetSingle(p => p.ConBarCode == code);
            if (spoolTrans==null)
            {
                BillSpoolTrans trans = new BillSpoolTrans { ConBarCode = code };
                trans.AddWho = "WMS";
                trans.AddTime = DateTime.Now;
                trans.WorkOrder = "20230210";
                trans.MatCode = "shilatest01";
                if (!_billSpoolTransrepository.Insert(trans))
                {
                    res.ResCode = wms.dto.ResponseStatusCodeEnum.数据库操作失败.GetHashCode();
                    res.ResMsg = "RFID载具初始化失败";
                    return (wms.dto.response.SRes)res;
                }
                else { spoolTrans = _billSpoolTransrepository.GetSingle(p => p.ConBarCode == code); }
            }

            // A non-empty WarehouseCode means this spool was already assigned, so repeated calls
            // stop here instead of creating a second task.
            if (!spoolTrans.WarehouseCode.IsNullOrEmpty())
            {
                res.ResCode = wms.dto.ResponseStatusCodeEnum.因机械故障无法完成搬运任务.GetHashCode();
                res.ResMsg = "已完成分库";
                return (wms.dto.response.SRes)res;
            }

            // Container and unfinished-task checks are mapped into a CopperLineResponse; any code
            // other than 正常 is returned as is.
            res = _mapper.Map<wms.dto.response.CopperLineResponse>(CheckContinfo(code, wms.dto.FJContainerType.工字轮));
            if (res.ResCode != wms.dto.ResponseStatusCodeEnum.正常.GetHashCode()) return (wms.dto.response.SRes)res;
            res = _mapper.Map<wms.dto.response.CopperLineResponse>(CheckNoFinishTask(code));
            if (res.ResCode != wms.dto.ResponseStatusCodeEnum.正常.GetHashCode()) return (wms.dto.response.SRes)res;

            // An existing init-inventory row ends the call: 在库 and 预约出库 get their own messages,
            // and every other state gets 库存已有该条码.
            var checkHWCode = _billInvinitrepository.GetSingle(p => p.HWBarCode == code);
            if (checkHWCode != null && checkHWCode.InvStateCode == wms.dto.FJInvState.在库.ToString())
            {
                res.ResCode = wms.dto.ResponseStatusCodeEnum.因机械故障无法完成搬运任务.GetHashCode();
                res.ResMsg = code + "该托盘号已在库中，请检查托盘号是否重复";
                return (wms.dto.response.SRes)res;
            }

            if (checkHWCode != null && checkHWCode.InvStateCode == wms.dto.InvState.预约出库.ToString())
            {
                res.ResCode = wms.dto.ResponseStatusCodeEnum.因机械故障无法完成搬运任务.GetHashCode();
                res.ResMsg = code + "该托盘号存在出库中任务，请检查上一个任务是否已经完成";
                return (wms.dto.response.SRes)res;
            }
            if (checkHWCode != null)
            {
                res.ResCode = wms.dto.ResponseStatusCodeEnum.库存已有该条码.GetHashCode();
                res.ResMsg = ((wms.dto.ResponseStatusCodeEnum)wms.dto.ResponseStatusCodeEnum.库存已有该条码).GetDescription();
                return (wms.dto.response.SRes)res;
            }

            //查询此工单的铜机台全部库位位置
            var machinesinfos = _basemachinforepository.GetList(p => p.WorkOrder == spoolTrans.WorkOrder);
            // Distinct warehouse codes of all machines on the work order, sorted ascending; with
            // none, the transit row is flagged ErrType 1 and an error is returned.
            var wareList = machinesinfos.Select(p => p.WarehouseCode).Distinct().OrderBy(v => v);
            if (!wareList.Any())
            {
                _billSpoolTransrepository.UpdateModelColumns(p => new BillSpoolTrans() { ErrType = 1, ErrMsg = "没有配置机台信息", EditTime = DateTime.Now }, p => p.ConBarCode == spoolTrans.ConBarCode);
                res.ResCode = wms.dto.ResponseStatusCodeEnum.因机械故障无法完成搬运任务.GetHashCode();
                res.ResMsg = code + "没有配置机台信息";
                return (wms.dto.response.SRes)res;
            }
            else if (wareList.Count() == 1)
            {
                // The first character of the single warehouse code is its sort number and the
                // second its direction, e.g. "1N" gives WarehouseSort 1 and Direct "N". A
                // non-digit first character makes int.Parse throw, and a code shorter than two
                // characters makes Substring throw.
                int sort=int.Parse(wareList.First().Substring(0, 1));
                _billSpoolTransrepository.UpdateModelColumns(p => new BillSpoolTrans() { WarehouseCode = wareList.First(), WarehouseSort = sort, Direct = wareList.First().Substring(1, 1), EditTime = DateTime.Now }, p => p.ConBarCode == spoolTrans.ConBarCode);
                // The in-memory copy is updated as well because the inventory row and WCS request
                // below read WarehouseCode from spoolTrans rather than re-querying.
                spoolTrans.WarehouseCode = wareList.First();
                spoolTrans.WarehouseSort = sort;
                spoolTrans.Direct = wareList.First().Substring(1, 1);
            }
            else
            {
                var stackWarehouses = machinesinfos.Select(p => new
                {
                    warcode = p.WarehouseCode,
                    workorder = p.WorkOrder,
                    doccode = p.BillCode

                }).Distinct();
                var spoolWarehouses = _basewarehouserepository.GetList().Select(p => p.Id);

                foreach (var s in spoolWarehouses)
                {
                }

            }

            // An inventory row is created only when none exists for the barcode. Its warehouse id
            // comes from the code chosen above, its state is 预约入库 and ExecWho is "WCS". The insert
            // runs inside a transaction that is committed or rolled back by the task result below.
            var inv = _billInvinitrepository.GetSingle(p => p.HWBarCode == code);
            if (inv == null)
            {
                var warehouse = _basewarehouserepository.GetSingle(p => p.Code == spoolTrans.WarehouseCode);
                //未预约
                inv = new BillInvinit
                {
                    InvBarCode = code,                    
                    WarehouseId = warehouse.Id,
                    HWBarCode = code,
                    ExecStateCode = wms.dto.FJInvLockState.未锁.GetDescription(),
                    ExecDocsTypeCode = wms.dto.FJDocType.拣货指令.GetDescription(),
                    InvInOut = wms.dto.FJInvInOutType.入库,
                    ExecWho = "WCS"
                };
                inv.EditTime = DateTime.Now;
                inv.InvStateCode = wms.dto.FJInvState.预约入库.ToString();
                inv.SuppCode = "";
                inv.Size = 1;
                inv.MatCode = spoolTrans.MatCode;
                inv.AddTime = DateTime.Now;
                _db.BeginTran();
                _billInvinitrepository.InsertReturnEntity(inv);
            }


            // Same request shape as the abnormal-spool path, but with BusType 铜, EquCode "Robot"
            // and the spool's work order as DocCode.
            FJCreateStockInWcsTaskRequest reqdto = new FJCreateStockInWcsTaskRequest
            {
                BusType = wms.dto.FJTaskBusType.铜.GetDescription(),
                ContGrpBarCode = code,
                Qty = 1,
                WarehouseCode = spoolTrans.WarehouseCode,
                Floor = 2,
                MatCode = spoolTrans.MatCode,
                EquCode = "Robot",
                Type = wms.dto.TaskType.二次分配,
                DocCode = spoolTrans.WorkOrder
            };
            var r = CreateStockInWcsTask(reqdto);
            if (r.ResCode != 200)
            {
                _db.RollbackTran();
                res.ResCode = r.ResCode;
                res.ResMsg = r.ResMsg;
                return (wms.dto.response.SRes)res;
            }
            else
            { 
                _db.CommitTran();
                // Example key: code "R001" gives "AllocationWarehouseSort:R001", holding the JSON
                // of the new task id and the assigned warehouse code.
                string key = "AllocationWarehouseSort:" + code;
                var val = new MainlineDiversion { TaskId = r.ResData.ID, WarehouseCode = spoolTrans.WarehouseCode };
                string strValue = JsonConvert.SerializeObject(val);
                RedisHelper.Set(key, strValue);
            }
            return (wms.dto.response.SRes)res;
        }
        public decimal getMatProport(string matcode, long warehouseId)
        {
            // Counts current-inventory rows of this material in the given warehouse whose state is
            // either 预约入库 or 在库.
            int cc = _billInvnowrepository.AsQueryable().Count(v => v.WarehouseId == warehouseId && v.MatCode == matcode && (v.InvStateCode == wms.dto.FJInvState.预约入库.ToString() || v.InvStateCode == wms.dto.FJInvState.在库.ToString()));
            return 0;
        }
    }
}
