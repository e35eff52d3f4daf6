/*
 * Takes in a spool reported for stocking and queues it for warehouse entry. It checks the WbCode
 * range when ManualType is 0, ensures a container record exists, and rejects unknown materials or
 * spools already stored or already entering. It then picks a warehouse from the machines tied to
 * the material's stack configuration. Inside one transaction it writes the initial inventory
 * record and the spool transfer record and creates a WCS stock-in task. After a commit, the task
 * ID and chosen warehouse are cached in Redis. A spool that already has an initial inventory
 * record is re-entered: its old rows and previous task are replaced.
 */
using AutoMapper;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Snowflake.Core;
using SqlSugar;
using System;
using System.Linq;
using WCS.Entity.fj;
using wms.dataservice;
using wms.dataservice.Repositories.fj;
using wms.dataservice.Repositories;
using wms.dataservice.SqlServeDB;
using wms.dataservice.SqlSugar;
using wms.dto;
using wms.dto.fj;
using wms.dto.request;
using wms.dto.request.fj;
using wms.dto.response;
using wms.dto.response.fj;
using wms.dto.response.customer;
using wms.source.repository.fj;
using wms.sqlsugar.model;
using wms.sqlsugar.model.fj;
using wms.sqlsugar.model.fj.TengGen;
using wms.sqlsugar.model.jy;
using wms.service.IService;
using wms.util;
using wms.util.Ext;
using wms.util.hikvision;
using static SqlSugar.ExpressionFunctionCType;
using System.Linq.Expressions;
using System.Net.Http;
using wms.service.Service.Dtos;

namespace wms.service.Service
{
    public partial class FJService : wms.service.IService.IFJService
    {
        public SRes SpoolMaterialInfoTrans(SpoolMaterialInfoTransRequest reqDto)
        {
            SRes res = new SRes();
            #region 手动投放
            // Only ManualType 0 is range-checked; any other value skips straight to the container
            // lookup.
            if(reqDto.ManualType == 0)
            {
                // Each configured entry pairs a full WbCode with inclusive Start and End bounds,
                // all held as strings and parsed here.
                var IdList = AppSettings.App<TransTemp>("SLWbCode");
                var range = IdList.FirstOrDefault(p => p.code == reqDto.WbCode);
                if(range == null)
                {
                    res.ResCode = ResponseStatusCodeEnum.请求失败.GetHashCode();
                    res.ResMsg = "无效数据暂不接收";
                    return res;
                }
                // Characters 4–5 of WbCode are read as a number, e.g. a code whose 5th and 6th
                // characters are "07" gives 7, which must lie within Start..End. A code shorter
                // than six characters or non-numeric there throws, and nothing in this method
                // catches it.
                int wmsCode = int.Parse(reqDto.WbCode.Substring(4, 2));
                if (wmsCode < int.Parse(range.Start) || wmsCode > int.Parse(range.End))
                {
                    res.ResCode = ResponseStatusCodeEnum.请求失败.GetHashCode();
                    res.ResMsg = "无效数据暂不接收";
                    return res;
                }
            }
            #endregion
            // An unseen spool barcode gets a container row typed 工字轮大 whatever its SpoolType. A
            // failed insert stops the request before any other data is written.
            var sparoll = _baseContinfo.GetSingle(p => p.ContBarCode == reqDto.SpoolCode);
            //如果当前这个大工字轮还不存在，需要创建大工字轮信息
            if (sparoll == null)
            {
                var baseCon = new BaseContinfo()
                {
                    ContBarCode = reqDto.SpoolCode,
                    Name = reqDto.SpoolCode,
                    TypeCode = ContainerType.工字轮大.ToString(),
                    PrintQty = 1,
                    IsStop = 0,
                    WarehouseId = 0,
                    WeightQty = 0
                };
                baseCon.AddWho = "wms";
                baseCon.AddTime = DateTime.Now;
               var baseStatus =  _baseContinfo.Insert(baseCon);
                if(!baseStatus)
                {
                    res.ResCode = ResponseStatusCodeEnum.请求失败.GetHashCode();
                    res.ResMsg = "工字轮载具初始化失败";
                    return res;
                }
            }
            var material = _basematerrepository.GetSingle(p => p.Code == reqDto.MatCode);
            if (material == null)
            {
                res.ResCode = ResponseStatusCodeEnum.基础数据维护无效物料编码.GetHashCode();
                res.ResMsg = ResponseStatusCodeEnum.基础数据维护无效物料编码.GetDescription();
                return res;
            }
            // Warehouse, sort and direction start empty or zero and are filled in by the
            // destination step below.
            BillSpoolTrans billSpoolTrans = new BillSpoolTrans();
            billSpoolTrans.ConBarCode = reqDto.SpoolCode;
            billSpoolTrans.BillCode = reqDto.BillCode;
            billSpoolTrans.WorkOrder = reqDto.WorkOrder;
            billSpoolTrans.MatCode = reqDto.MatCode;
            billSpoolTrans.WarehouseCode = "";
            billSpoolTrans.WarehouseSort = 0;
            billSpoolTrans.LocSort = 0;
            billSpoolTrans.ConveyorSort = 0;
            billSpoolTrans.Direct = "";
            billSpoolTrans.ErrType = 0;
            billSpoolTrans.AddTime = DateTime.Now;
            billSpoolTrans.EditTime = DateTime.Now;
            billSpoolTrans.AddWho = "wms";
            billSpoolTrans.EditWho = "wms";
            // Only the 存储中 and 入库中 states block the request; any other state of an existing row
            // continues and is deleted later in the re-entry branch.
            var invInvnow = _billInvnowrepository.GetSingle(p => p.HWBarCode == reqDto.SpoolCode);
            if (invInvnow != null)
            {
                if(invInvnow.InvStateCode == InvState.存储中.ToString())
                {
                    res.ResCode = ResponseStatusCodeEnum.数据异常.GetHashCode();
                    res.ResMsg = "该工字轮条码号已在库中，请检查RFID号是否重复";
                    return res;
                }
                if(invInvnow.InvStateCode == InvState.入库中.ToString())
                {
                    res.ResCode = ResponseStatusCodeEnum.数据异常.GetHashCode();
                    res.ResMsg = "该工字轮条码号存在出库中任务，请检查上一个任务是否已经完成";
                    return res;
                }
                
            }
           
            #region 初始化基础信息
            // SpoolType "WS09" selects the small pallet type; any other value, including null,
            // selects the large one.
            var fjPallet = FJPalletType.工字轮小垛型仓;
            if(reqDto.SpoolType != "WS09")
            {
                fjPallet = FJPalletType.工字轮大垛型仓;
            }
            DateTime pDate = DateTime.Now;

            // An empty or unparseable ProductDate falls back to the current time and only logs;
            // the request is not rejected.
            if (!string.IsNullOrEmpty(reqDto.ProductDate) && DateTime.TryParse(reqDto.ProductDate, out pDate))
            {
                pDate = DateTime.Parse(reqDto.ProductDate);
            }
            else
            {
                _logger.LogInformation("生产日期格式不对,系统默认使用当前时间");
            }
            #endregion
            #region 获取垛型信息
            // Only the first stack detail row for the material is used; its header Id selects the
            // stack group whose Code drives machine lookup.
            var stackdetail = _billBomsetinfoRepository.GetFirst(p => p.MatCode == reqDto.MatCode);
            if(stackdetail ==null)
            {
                _logger.LogInformation(reqDto.SpoolCode + "没有对应的垛型信息,物料编码" + reqDto.MatCode);
                res.ResCode = ResponseStatusCodeEnum.数据异常.GetHashCode();
                res.ResMsg = reqDto.SpoolCode + "没有对应的垛型信息,物料编码" + reqDto.MatCode;
                return res;
            }
            var stack = _BillBomsetgrpRepository.GetSingle(p => p.Id == stackdetail.BomSetHdrId);
            #endregion
            #region 分配目的地
            // A machine matches when either its ProSetGrpCode or its SetGrpCode equals the stack
            // code; the warehouse codes are de-duplicated and sorted ascending.
            var macList = _basemachinforepository.GetList(p => p.ProSetGrpCode == stack.Code || p.SetGrpCode == stack.Code); //获得垛型的机台信息
            var wareList = macList.Select(p => p.WarehouseCode).Distinct().OrderBy(v => v); //一个垛型可能对应多个货架
            if (!wareList.Any())
            {
                res.ResCode = ResponseStatusCodeEnum.数据异常.GetHashCode();
                res.ResMsg = stack.Code + "垛型没有配置机台信息";
                return res;
            }
            // Warehouse codes are read positionally: the first character is parsed as the numeric
            // sort and the second is the direction, e.g. "2A" gives sort 2 and Direct "A".
            int sort = 0;
            if (wareList.Count() == 1)
            {
                sort = int.Parse(wareList.First().Substring(0,1));
                // This update touches existing transfer rows for the spool outside any
                // transaction; the in-memory record is set separately so the later insert or
                // update carries the same values.
                _billSpoolTransrepository.UpdateModelColumns(p => new BillSpoolTrans() { WarehouseCode = wareList.First(), WarehouseSort = sort, Direct = wareList.First().Substring(1, 1), EditTime = DateTime.Now }, p => p.ConBarCode == billSpoolTrans.ConBarCode);
                billSpoolTrans.WarehouseCode = wareList.First();
                billSpoolTrans.WarehouseSort = sort;
                billSpoolTrans.Direct = wareList.First().Substring(1, 1);
            }
            else
            {
                var list = macList.Select(p => new
                {
                    p.WarehouseCode
                }).Distinct();
                // Only transfer rows for this material added after this fixed cutoff count toward
                // the balancing.
                DateTime statTime = DateTime.Parse("2023-10-26 09:52:35.083");
                var warehouseGoods = _billSpoolTransrepository.GetList(s => s.MatCode == reqDto.MatCode && s.AddTime > statTime).ToList();
                // For each candidate warehouse, Quantity counts those rows and ProportionGap is
                // count/total − 34.7 rounded to two places, or 0 when the count is 0. With 3 of 10
                // rows the gap is 0.30 − 34.7 = −34.40 and with 7 of 10 it is −34.00. A warehouse
                // with no rows scores 0 and sorts first; otherwise the larger share wins, and ties
                // fall to the higher Quantity.
                var specificGravity = list.Select(s => new
                {
                    WarehouseCode = s.WarehouseCode,
                    Quantity = (warehouseGoods.Where(v => v.WarehouseCode == s.WarehouseCode) == null ? 0 : warehouseGoods.Where(v => v.WarehouseCode == s.WarehouseCode).Count()), //当前垛型总数
                    Proportion = 34.7,
                    ProportionGap = (warehouseGoods.Where(v => v.WarehouseCode == s.WarehouseCode).Count() == 0 ? 0 : decimal.Round((warehouseGoods.Where(v => v.WarehouseCode == s.WarehouseCode).Count() * 1.0m) / warehouseGoods.Count() - 34.7m, 2)), //当前垛型总数/当前工厂总数-比例
                    Direct = s.WarehouseCode.Substring(1, 1)
                }).OrderByDescending(x => x.ProportionGap).ThenByDescending(x => x.Quantity).ToList();

                _logger.LogInformation("SpoolMaterialInfoTrans:" + JsonConvert.SerializeObject(specificGravity));
                // The top entry of the sorted list becomes the destination, with sort and
                // direction taken from its code as in the single-warehouse case.
                sort = int.Parse(specificGravity.FirstOrDefault().WarehouseCode.Substring(0, 1));
                _billSpoolTransrepository.UpdateModelColumns(p => new BillSpoolTrans() { WarehouseCode = specificGravity.FirstOrDefault().WarehouseCode, WarehouseSort = sort, Direct = specificGravity.FirstOrDefault().Direct, EditTime = DateTime.Now }, p => p.ConBarCode == billSpoolTrans.ConBarCode);
                billSpoolTrans.WarehouseCode = specificGravity.FirstOrDefault().WarehouseCode;
                billSpoolTrans.WarehouseSort = sort;
                billSpoolTrans.Direct = specificGravity.FirstOrDefault().Direct;
            }
            #endregion

            // The semi-finished material comes from the stack's ProMaterCode and the warehouse row
            // from the chosen code; both are handed to InitInvinitInfo.
            var proMaterial = _basematerrepository.GetSingle(p => p.Code == stack.ProMaterCode); //半成品
            var warehouse = _basewarehouserepository.GetSingle(p => p.Code == billSpoolTrans.WarehouseCode); //货架信息
            // An existing initial inventory row for this barcode marks a re-entry and selects the
            // second branch.
            var barInfo = _billInvinitrepository.GetFirst(p => p.HWBarCode == reqDto.SpoolCode); 
            if (barInfo == null)
            {
                var iniInfo = InitInvinitInfo(reqDto, warehouse,stack,material, proMaterial, fjPallet);
                try
                {
                    // The two inserts and the task creation share this transaction; a non-success
                    // task result rolls both inserts back.
                    _db.BeginTran();
                    _billInvinitrepository.InsertReturnEntity(iniInfo);
                    _billSpoolTransrepository.InsertReturnEntity(billSpoolTrans);
                    FJCreateStockInWcsTaskRequest fJCreateStockInWcsTaskRequest = new FJCreateStockInWcsTaskRequest()
                    {
                        BusType = FJTaskBusType.工字轮入库.GetDescription(),
                        ContGrpBarCode = reqDto.SpoolCode,
                        Qty = 1,
                        WarehouseCode = billSpoolTrans.WarehouseCode,
                        Floor = 2,
                        MatCode = billSpoolTrans.MatCode,
                        EquCode = "Robot",
                        Type = TaskType.文件,
                        DocCode = billSpoolTrans.WorkOrder
                    };
                    var wmsRes = CreateStockInWcsTask(fJCreateStockInWcsTaskRequest);
                    if (wmsRes.ResCode != ResponseStatusCodeEnum.请求成功.GetHashCode())
                    {
                        _db.RollbackTran();
                        res.ResCode = wmsRes.ResCode;
                        res.ResMsg = wmsRes.ResMsg;
                        return res;
                    }

                    else
                    {
                        _db.CommitTran();
                        // The key is "AllocationWarehouseSort:" plus the spool code, and −1 is
                        // passed as the expiry. It is written only after commit, so a rolled-back
                        // request leaves no entry.
                        string AllocationWarehouseKey = "AllocationWarehouseSort" + ":" + reqDto.SpoolCode;
                        string AllocationWarehouseValue = JsonConvert.SerializeObject(new MainlineDiversion()
                        {
                            TaskId = wmsRes.ResData.ID,
                            WarehouseCode = billSpoolTrans.WarehouseCode
                        });
                        RedisHelper.Set(AllocationWarehouseKey, AllocationWarehouseValue, -1);
                    }
                }
                catch (Exception ex)
                {
                    // Any exception rolls back and returns the full exception text in ResMsg with
                    // the 数据异常 code.
                    _db.RollbackTran();
                    res.ResCode = ResponseStatusCodeEnum.数据异常.GetHashCode();
                    res.ResMsg = ex.ToString();
                }
            }
            else
            {
                try
                {
                    // The re-entry branch builds the same task request as a first entry, but
                    // replaces earlier data instead of inserting alongside it.
                    FJCreateStockInWcsTaskRequest fJCreateStockInWcsTaskRequest = new FJCreateStockInWcsTaskRequest()
                    {
                        BusType = FJTaskBusType.工字轮入库.GetDescription(),
                        ContGrpBarCode = reqDto.SpoolCode,
                        Qty = 1,
                        WarehouseCode = billSpoolTrans.WarehouseCode,
                        Floor = 2,
                        MatCode = billSpoolTrans.MatCode,
                        EquCode = "Robot",
                        Type = TaskType.文件,
                        DocCode = billSpoolTrans.WorkOrder
                    };
                    var iniInfo = InitInvinitInfo(reqDto, warehouse, stack, material, proMaterial, fjPallet);
                    _db.BeginTran();
                    // The old initial inventory row is removed by its Id before the freshly built
                    // one is inserted, leaving one row per barcode.
                    _billInvinitrepository.Delete(x => x.Id == barInfo.Id);
                    _billInvinitrepository.InsertReturnEntity(iniInfo);
                    #region 更新投产历史数据
                    // Existing transfer rows for the spool are overwritten rather than a new one
                    // inserted; if none exist, this branch leaves no transfer row.
                    _billSpoolTransrepository.UpdateModelColumns(x=>new BillSpoolTrans() { 
                        ConBarCode = reqDto.SpoolCode,
                        BillCode = reqDto.BillCode,
                        WorkOrder = reqDto.WorkOrder,
                        MatCode = reqDto.MatCode,
                        WarehouseCode = billSpoolTrans.WarehouseCode,
                        WarehouseSort = billSpoolTrans.WarehouseSort,
                        LocSort = 0,
                        ConveyorSort = 0,
                        Direct=billSpoolTrans.Direct,
                        ErrType=0,
                        EditTime=DateTime.Now,
                        EditWho="wms"
                    }, x => x.ConBarCode == billSpoolTrans.ConBarCode);
                    // Current inventory is removed by ContGrpBarCode, while the earlier state
                    // check looked it up by HWBarCode.
                    _billInvnowrepository.Delete(x => x.ContGrpBarCode == billSpoolTrans.ConBarCode);
                    // The previous task is read before the new one is created, so the delete below
                    // targets only the earlier task.
                    var task = _taskrepository.GetSingle(x => x.BarCode == billSpoolTrans.ConBarCode);
                    #endregion
                    var wmsRes = CreateStockInWcsTask(fJCreateStockInWcsTaskRequest);
                    if (wmsRes.ResCode != ResponseStatusCodeEnum.请求成功.GetHashCode())
                    {
                        _db.RollbackTran();
                        res.ResCode = wmsRes.ResCode;
                        res.ResMsg = wmsRes.ResMsg;
                        return res;
                    }
                    #region 将历史数据删除,并且备份wcs历史表
                    // The earlier task is deleted and its archived copy is marked 已覆盖 with a
                    // remark, inside the same transaction as the new task.
                    if (task != null)
                    {
                        _taskrepository.Delete(x => x.ID == task.ID);
                        _wcstaskoldrepository.UpdateSplitTableModelColumns(x => new WCS_TaskOld { Status = wms.dto.TaskStatus.已覆盖, ManualRemarks = "产品重新投放，自动覆盖历史信息" }, (a) => a.Id == task.ID);
                    }
                    #endregion
                    // Commit comes before the Redis write, which replaces any cached destination
                    // from the earlier entry.
                    _db.CommitTran();
                    string AllocationWarehouseKey = "AllocationWarehouseSort" + ":" + reqDto.SpoolCode;
                    string AllocationWarehouseValue = JsonConvert.SerializeObject(new MainlineDiversion()
                    {
                        TaskId = wmsRes.ResData.ID,
                        WarehouseCode = billSpoolTrans.WarehouseCode
                    });
                    RedisHelper.Set(AllocationWarehouseKey, AllocationWarehouseValue, -1);
                }
                catch (Exception ex)
                {
                    _db.RollbackTran();
                    res.ResCode = ResponseStatusCodeEnum.数据异常.GetHashCode();
                    res.ResMsg = ex.ToString();
                }
            }
            // Every path that reaches this line returns the same res, including the error set by
            // either catch block.
            return res;
        }
    }
}
