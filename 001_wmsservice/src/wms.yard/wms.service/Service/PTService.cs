/*
 * Handles two PT-area requests: a WCS callback confirming that a stacker crane has finished
 * putting down goods for an outbound task, and a material master-data sync. The callback looks up
 * the archived WCS task and checks that it is an outbound task whose status has reached Complete.
 * It then runs one transaction that clears the put coordinates on the task barcode's outing
 * inventory rows, copies those rows into flow records, empties the source location and saves the
 * flows. The sync either updates a material found by code or maps the request into a new material
 * and inserts it.
 */
using System;
using AutoMapper;
using Microsoft.Extensions.Logging;
using SqlSugar;
using wms.dataservice.DataService;
using wms.dto;
using wms.dto.request;
using wms.dto.response;
using wms.service.IService;
using wms.sqlsugar;
using wms.sqlsugar.model.pt;
using wms.util.Check;
using wms.util.Ext;
using wms.util.Redis;
using System.Linq.Expressions;
using Newtonsoft.Json;
using wms.dto.response.pt.view;
using wms.dto.request.pt.vo;
using Newtonsoft.Json.Linq;
using wms.dto.request.pt;
using wms.sqlsugar.model;
using wms.dto.request.pt.dto;
using System.Collections.Generic;
using System.Linq;
using wms.dto.response.pt;
using Newtonsoft.Json.Converters;
using System.Data;

namespace wms.service.Service
{
    public partial class PTService : IPTService
    {
        #region SignEvdaTro

        /// <summary>
        /// WCS堆垛机出库放完货回调
        /// </summary>
        /// <param name="reqDto"></param>
        /// <returns></returns>
        public SRes<int> PtSrmPickOutCompleted(PtSrmPickOutCompletedRequest reqDto)
        {
            // The result starts as success carrying the task number; each failed check below
            // overwrites only the code and message, so ResData always echoes the requested task
            // number.
            SRes<int> result = new SRes<int>
            {
                ResCode = ResponseStatusCodeEnum.Success.GetHashCode(),
                ResMsg = ResponseStatusCodeEnum.Success.GetDescription(),

                ResData = reqDto.TaskNum
            };

            // SplitTable with Take(1) restricts the query to the first split table the list
            // yields, so a task stored only in another split table comes back null and reports
            // TaskNotExist.
            ptWCS_TaskOld wcstask = _ptwcsTaskold.AsQueryable().Where(p => p.ID == reqDto.TaskNum)
                .SplitTable(tabs => tabs.Take(1))
                .First();
            if (wcstask == null)
            {
                result.ResCode = ResponseStatusCodeEnum.TaskNotExist.GetHashCode();
                result.ResMsg = reqDto.TaskNum.ToString() + ResponseStatusCodeEnum.TaskNotExist.GetDescription();
            }

            else if (wcstask.Type != TaskType.Outbound)
            {
                result.ResCode = ResponseStatusCodeEnum.NotOutTask.GetHashCode();
                result.ResMsg = reqDto.TaskNum.ToString() + ResponseStatusCodeEnum.NotOutTask.GetDescription();
            }
            else if (wcstask.Status < WCSTaskStatus.Complete)
            {
                // Any status ordered below Complete, such as a task still executing, is rejected
                // before any data is touched.
                result.ResCode = ResponseStatusCodeEnum.TaskNotCompleted.GetHashCode();
                result.ResMsg = reqDto.TaskNum.ToString() + ResponseStatusCodeEnum.TaskNotCompleted.GetDescription();
            }
            else
            {
                try
                {
                    _db.BeginTran();
                    //释放储位信号
                    _ptbillInvnow.UpdateModelColumns(p => new ptBillInvnow()
                    {
                        PutRow = 0,
                        PutCol = 0,
                        PutLayer = 0
                    }, p => p.InvStateCode == InvState.Outing.ToString() && p.ContGrpBarCode == wcstask.BarCode);
                    // The re-read uses the same barcode and Outing filter as the update above, so
                    // the rows found carry zeroed coordinates; finding none rolls back that update
                    // and reports DataNotExist.
                    List<ptBillInvnow> l = _ptbillInvnow.GetList(p => p.ContGrpBarCode == wcstask.BarCode && p.InvStateCode == InvState.Outing.ToString());
                    if (l is null || !l.Any())
                    {
                        _db.RollbackTran();
                        result.ResCode = ResponseStatusCodeEnum.DataNotExist.GetHashCode();
                        result.ResMsg = reqDto.TaskNum.ToString() + ResponseStatusCodeEnum.DataNotExist.GetDescription();
                        return result;
                    }
                    // Each outing inventory row becomes one flow record, given a fresh id, the
                    // current time and a fixed memo before insertion.
                    List<ptBillInvFlow> flows = _mapper.Map<List<ptBillInvFlow>>(l);
                    foreach (var item in flows)
                    {
                        item.Id = IdFactory.NewId();
                        item.AddTime = DateTime.Now;
                        item.Memo = "堆垛机出库放货完成";
                    }

                    //更新货位表状态
                    _baseWareLocationrepository.UpdateModelColumns(p => new ptBaseWareLocation
                    {

                        StateNum = (int)LocationState.Empty,

                        ContGrpBarCode = "",
                        ContGrpId = (long?)0,

                        EditTime = DateTime.Now
                    }, p => p.ContGrpBarCode == wcstask.BarCode && p.Code.Contains(wcstask.AddrFrom)
                    );
                    // The flows are inserted after the location is emptied, inside the same
                    // transaction, so a failure in any step rolls back the inventory and location
                    // updates too.
                    _ptBillInvFlow.InsertRange(flows);
                    _db.CommitTran();
                }
                catch (Exception ex)
                {
                    _db.RollbackTran();
                    // The exception is only logged, and the caller receives the error code with
                    // the task id in the message.
                    _logger.LogInformation(ex.ToString());
                    result.ResCode = ResponseStatusCodeEnum.PtSrmPickOutCompletedError.GetHashCode();
                    result.ResMsg = wcstask.ID.ToString() + "堆垛机出库放货完成异常";
                }
            }
            return result;
        }

        public SRes GetSyncMaterInfo(PtSyncMaterInfoListRequest ResData)
        {
            SRes s = new SRes();
            // An empty or null MatCode skips all work and the caller still gets the default
            // response.
            if (!string.IsNullOrEmpty(ResData.MatCode))
            {
                // UpdatedTime is overwritten with the local time as a string, which only the
                // mapped insert path can carry; the update path ignores it.
                ResData.UpdatedTime = DateTime.Now.ToString();

                //如果有代码，则更新,没有则添加
                if (_materrepository.IsAny(p => p.Code == ResData.MatCode))
                {
                    // Only hold flag, hold duration, name, description and edit time change; every
                    // other stored column keeps its value.
                    _materrepository.UpdateModelColumns(p => new ptBaseMater() { IsHold= ResData.IsHold, HoldDuration= ResData.HoldDuration, 
                                                                         Name=ResData.MatName, EditTime=DateTime.Now,
                                                                         Description =ResData.Describe}, p => p.Code == ResData.MatCode);
                }
                else
                {
                    ptBaseMater material = _mapper.Map<ptBaseMater>(ResData);
                    material.AddTime = DateTime.Now;
                    //这个地方必须要有库房号，否则无法查询到-相当这是一个DTO转Entity
                    material.WarehouseId = 263682712;
                    _materrepository.Insert(material);
                }
            }

            // s is never modified, so every outcome, including a skipped sync, returns the same
            // default response.
            return s;
        }

        #endregion
    }
}
