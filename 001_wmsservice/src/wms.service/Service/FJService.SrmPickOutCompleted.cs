/*
 * Handles a device's report that it has put down the goods of an outbound task. It loads the task
 * from the old-task table and rejects tasks that are unknown, not outbound, or already ended.
 * Then, in one transaction, it clears the placement of the locked inventory, records each matching
 * inventory row as a flow entry, and frees the source warehouse cell. Any exception rolls the
 * transaction back and returns an error code.
 */
using AutoMapper;
using Microsoft.Extensions.Logging;
using SqlSugar;
using System;
using System.Collections.Generic;
using System.Linq;
using wms.dto;
using wms.dto.request;
using wms.dto.request.dt;
using wms.dto.request.hj;
using wms.dto.response;
using wms.dto.response.hj;
using wms.dto.temp;
using wms.service.IService;
using wms.sqlsugar;
using wms.sqlsugar.model.fj;
using wms.util;
using wms.util.Check;
using wms.util.Const;
using wms.util.Ext;
using wms.util.Serilog;
using WCS.Entity.fj;

namespace wms.service.Service
{
    public partial class FJService : IFJService
    {
        /// <summary>
        /// 设备出库放货完成
        /// </summary>
        /// <param name="reqDto"></param>
        /// <returns></returns>
        public SRes<int> SrmPickOutCompleted(SrmPickOutCompletedRequest reqDto)
        {
            // The result starts as OK with the task number as its data. Each failure path below
            // overwrites only the code and the message.
            var result = new SRes<int>()
            {
                ResCode = ResponseStatusCodeEnum.OK.GetHashCode(),
                ResMsg = ResponseStatusCodeEnum.OK.GetDescription(),
                ResData = reqDto.TaskNum,
            };

            // Only the first three split tables are searched, so a task stored outside them is
            // reported as not found.
            var wcstask = _wcstaskoldrepository.AsQueryable().SplitTable(tabs => tabs.Take(3)).Where(p => p.Id == reqDto.TaskNum).First();
            if (wcstask == null || wcstask.Id <= 0)
            {
                result.ResCode = ResponseStatusCodeEnum.NO_QUERY_STORE_CODE.GetHashCode();
                result.ResMsg = reqDto.TaskNum + ResponseStatusCodeEnum.NO_QUERY_STORE_CODE.GetDescription();
                return result;
            }
            if (wcstask.Type != TaskType.Out) { result.ResCode = ResponseStatusCodeEnum.CANTCONTROLTASKTYPEERROR.GetHashCode(); result.ResMsg = reqDto.TaskNum + ResponseStatusCodeEnum.CANTCONTROLTASKTYPEERROR.GetDescription(); return result; }
            // Status is compared as an integer, so a task whose status is 99 or higher counts as
            // ended and is refused.
            if ((int)wcstask.Status >= 99) { result.ResCode = ResponseStatusCodeEnum.CANTCONTROLTASKENDEXIT.GetHashCode(); result.ResMsg = reqDto.TaskNum + ResponseStatusCodeEnum.CANTCONTROLTASKENDEXIT.GetDescription(); return result; }
            try
            {
                // The cell is matched by container barcode, warehouse code and a cell code
                // containing the task's source address. If nothing matches, the next line throws
                // and the catch block reports the generic error.
                var well = _basewarecellrepository.GetSingle(x => x.ContGrpBarCode == wcstask.BarCode && x.Code.Contains(wcstask.AddrFrom) && x.WarehouseCode == wcstask.WarehouseCode);
                var wah = _basewarehouserepository.GetSingle(x => x.Id == well.WarehouseId);


                // The switch below changes inventory only for conveyor and stack warehouses; any
                // other type leaves inventory rows untouched.
                _db.BeginTran();

                //清除组盘记录
                switch (wah.TypeNum)
                {
                    //输送线只需要清除组盘记录不需要修改状态
                    case FjLocationType.Conveyor:
                        _billInvnowrepository.UpdateModelColumns(p => new BillInvnow
                        {
                            PutRow = 0,
                            PutCol = 0,
                            PutLayer = 0
                        }, p => p.InvStateCode == InvState.Lock.ToString() && p.ContGrpBarCode == wcstask.BarCode);
                        break;

                    //清除组盘记录并将库存状态改为待回库
                    case FjLocationType.Stack:
                        // Rows matched by either barcode move from Lock to WaitReturn, so they no
                        // longer count as locked.
                        _billInvnowrepository.UpdateModelColumns(p => new BillInvnow
                        {
                            PutRow = 0,
                            PutCol = 0,
                            PutLayer = 0,
                            InvStateCode = FJInvState.WaitReturn.ToString()
                        }, p => p.InvStateCode == InvState.Lock.ToString() && (p.ContGrpBarCode == wcstask.BarCode || p.HWBarCode == wcstask.BarCode));
                        break;
                }

                // WaitReturn is included so the rows just changed in the stack case are still
                // picked up here.
                var billinvlist = _billInvnowrepository.GetList(p => (p.ContGrpBarCode == wcstask.BarCode || p.HWBarCode == wcstask.BarCode) && (p.InvStateCode == InvState.Normal.ToString() || p.InvStateCode == InvState.Lock.ToString() || p.InvStateCode == FJInvState.WaitReturn.ToString()));

                if (billinvlist == null || !billinvlist.Any())
                {
                    // Rolling back undoes the placement changes made by the switch.
                    _db.RollbackTran();
                    result.ResCode = ResponseStatusCodeEnum.NO_QUERY_GOODS_ID.GetHashCode();
                    result.ResMsg = reqDto.TaskNum + ResponseStatusCodeEnum.NO_QUERY_GOODS_ID.GetDescription();
                    return result;
                }

                var billinvflowlist = _mapper.Map<List<BillInvflow>>(billinvlist);
                foreach (var item in billinvflowlist)
                {
                    // Each copy gets a fresh Id, so the flow record does not reuse the inventory
                    // row's key.
                    item.Id = IdFactory.NewId();
                    item.AddTime = DateTime.Now;
                    item.Memo = "设备出库放货完成";
                }

                // This uses the same filter as the cell lookup, resetting the cell to Normal with
                // an empty barcode and zeroed group fields.
                _basewarecellrepository.UpdateModelColumns(p => new BaseWarecell
                {
                    StateNum = FjLocationState.Normal,
                    ContGrpBarCode = "",
                    ContGrpId = (long)0,
                    EditTime = DateTime.Now,
                    GroupID = 0,
                    XYNO = 0
                }, p => p.ContGrpBarCode == wcstask.BarCode && p.Code.Contains(wcstask.AddrFrom) && p.WarehouseCode == wcstask.WarehouseCode);

                _billInvflow.InsertRange(billinvflowlist);
                // The commit makes the inventory changes, the cell reset and the flow inserts take
                // effect together.
                _db.CommitTran();
            }
            catch (Exception ex)
            {
                _db.RollbackTran();
                _logger.LogInformation(ex.ToString());
                result.ResCode = ResponseStatusCodeEnum.ERROR.GetHashCode();
                // The message uses wcstask.Id, which equals the requested task number.
                result.ResMsg = wcstask.Id + "设备出库放货完成异常";
            }
            return result;
        }

    }
}
