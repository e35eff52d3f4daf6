/*
 * Part of HJService that handles several warehouse operations. It completes stacker-crane pick-out
 * tasks by clearing frozen stock positions, writing flow records and sweeping the source cell in
 * one database transaction. It also records special pick requests as bill documents, pages
 * in-stock inventory, and stores and reads scheduled job definitions with their API relations. WCS
 * progress callbacks are applied to both the current and the old task tables, with a detail row
 * logged for each change. Every method reads and writes through the repositories, mapper, logger
 * and _db transaction object held by the class.
 */
using AutoMapper;
using Castle.Core.Logging;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Snowflake.Core;
using SqlSugar;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Dynamic;
using System.Linq;
using System.Linq.Expressions;
using wms.dto;
using wms.dto.request;
using wms.dto.request.hj;
using wms.dto.request.wms.bill;
using wms.dto.response;
using wms.dto.response.hj;
using wms.service.IService;
using wms.sqlsugar;
using wms.sqlsugar.model;
using wms.sqlsugar.model.hj;
using wms.util;
using wms.util.Check;
using wms.util.Ext;
using WCS.Entity.hj;



namespace wms.service.Service
{
    public partial class HJService : IHJService
    {
        public SRes<int> SrmPickOutCompleted(SrmPickOutCompletedRequest reqDto)
        {
            // The response starts as success with the task number as data; each early exit below
            // overwrites only the code and message.
            SRes<int> res = new SRes<int>() { ResCode = ResponseStatusCodeEnum.Success.GetHashCode(), ResMsg = ResponseStatusCodeEnum.Success.GetDescription(), ResData = reqDto.TaskNum };
            // The lookup is limited to three of the split tables returned by SqlSugar, so a task
            // stored in any other split table counts as missing.
            var wcstask= _wcstaskoldrepository.AsQueryable().SplitTable(tabs =>tabs.Take(3)).Where(p=>p.ID==reqDto.TaskNum).First();
            if(wcstask==null||wcstask.ID <= 0)
            {
                res.ResCode = ResponseStatusCodeEnum.Err_NotExistTask.GetHashCode();
                res.ResMsg=reqDto.TaskNum.ToString()+ ResponseStatusCodeEnum.Err_NotExistTask.GetDescription();
                return res;
            }
            else if(wcstask.Type!=TaskType.Out)
            {
                res.ResCode = ResponseStatusCodeEnum.Err_NotOutTask.GetHashCode();
                res.ResMsg = reqDto.TaskNum.ToString()+ ResponseStatusCodeEnum.Err_NotOutTask.GetDescription();
                return res;
            }
            else if((int)wcstask.Status>=(int)TaskStatus.Finish) 
            {
                res.ResCode = ResponseStatusCodeEnum.Err_NotCompleTask.GetHashCode();
                res.ResMsg = reqDto.TaskNum.ToString()+ ResponseStatusCodeEnum.Err_NotCompleTask.GetDescription();
                return res;
            }
            try
            {
                // The inventory update, cell update and flow insert share this transaction, so
                // either all three persist or none do.
                _db.BeginTran();
                // Frozen stock on the task's container barcode has its put row, column and layer
                // reset to zero.
                _billInvnowrepository.UpdateModelColumns(p => new BillInvnow()
                {
                    PutRow = 0,
                    PutCol = 0,
                    PutLayer = 0,
                }, p => p.InvStateCode==InvState.Freeze.ToString() && p.ContGrpBarCode == wcstask.BarCode);
                // The stock is read back after the update; when nothing matches, the rollback is
                // still needed to close the open transaction before returning.
                var invnows= _billInvnowrepository.GetList(p=>p.ContGrpBarCode==wcstask.BarCode&&p.InvStateCode==InvState.Freeze.ToString());
                if(invnows == null || !invnows.Any())               
                {
                    res.ResCode = ResponseStatusCodeEnum.Err_NotExistCntnr.GetHashCode();
                    res.ResMsg = reqDto.TaskNum.ToString()+ ResponseStatusCodeEnum.Err_NotExistCntnr.GetDescription();
                    _db.RollbackTran();
                    return res;
                }

                // Each mapped flow record gets a new IdFactory id in place of any id copied from
                // the stock row, plus the current time and a fixed memo.
                var invflowlist = _mapper.Map<List<BillInvflow>>(invnows);
                foreach (var item in invflowlist) 
                {
                    item.Id = IdFactory.NewId();
                    item.AddTime = DateTime.Now;
                    item.Memo = "堆垛机出库放货完成";
                }

                // The match on Code uses substring containment, so any cell holding this barcode
                // whose code contains AddrFrom anywhere is set to Sweep and unlinked from its
                // container.
                _basewarecellrepository.UpdateModelColumns(p => new BaseWarecell()
                {
                    StateNum = (int)LocationState.Sweep,
                    ContGrpBarCode = "",
                    ContGrpId = ((long)0),
                    EditTime = DateTime.Now,
                }, p => p.ContGrpBarCode == wcstask.BarCode&&p.Code.Contains(wcstask.AddrFrom));

                _billInvflow.InsertRange(invflowlist);
                _db.CommitTran();
            }
            catch (Exception ex)
            {
                // Any exception undoes all writes in the transaction. The error is logged at
                // information level and the caller gets ParaConvertErr; wcstask cannot be null
                // here because of the checks above.
                _db.RollbackTran();
                _logger.LogInformation(ex.ToString());
                res.ResCode = ResponseStatusCodeEnum.ParaConvertErr.GetHashCode();
                res.ResMsg = wcstask.ID.ToString()+ "堆垛机出库放货完成异常";
               
            }
           

            return res;
        }

        public SRes<string> GetTunnelList(GetTunnelListRequest request)
        {
            // Returns an empty ResDataList and leaves every other field at its default.
            SRes<string> res = new SRes<string>();
            res.ResDataList = new List<string>();
            return res;
        }

        public StockChangeFeedBackResponse StockChangeFeedBack(StockChangeFeedBackRequest reqDto)
        {
            StockChangeFeedBackResponse res = new StockChangeFeedBackResponse();
            return res;
        }

        public SpecialPickMaterApplyResponse SpecialPickMaterApply(SpecialPickMaterApplyRequest reqDto)
        {
            SpecialPickMaterApplyResponse res = new SpecialPickMaterApplyResponse();
            // The warehouse and the material must both exist before a document is created; either
            // lookup failing returns its own error code.
            var warhouse = _baseWareHouserepository.GetSingle(p => p.Code == reqDto.WareCode);
            if (warhouse == null)
            {
                res.ResCode = ResponseStatusCodeEnum.Err_NotExistWareHouse.GetHashCode();
                res.ResMsg=ResponseStatusCodeEnum.Err_NotExistWareHouse.GetDescription();
                return res;
            }
            var mater = _materrepository.GetSingle(p => p.Code == reqDto.MatCode);
            if (mater == null) 
            {
                res.ResCode = ResponseStatusCodeEnum.Err_NotExistMater.GetHashCode();
                res.ResMsg = ResponseStatusCodeEnum.Err_NotExistMater.GetDescription();
                return res;
            }
            // When a document with the generated HJ04 number already exists, nothing is inserted
            // and the response is returned unchanged. Otherwise a document is stored with the
            // material barcode in ReqNo and the whole request serialized into ContentJson.
            var docCode = GenerateBillCode("HJ04").ResData;
            var billdoc = _docrepository.GetSingle(p => p.DocNo == docCode);
            if (billdoc == null)
            {
                billdoc = new hjBillDocument();
                billdoc.WarehouseId = warhouse.Id;
                billdoc.ReqNo = reqDto.MatBarCode;
                billdoc.DocNo = docCode;
                billdoc.TypeCode = DocType.HJSpetialOutReq.ToString();
                billdoc.StateCode = DocState.DataReceived.ToString();
                billdoc.ContentJson = JsonConvert.SerializeObject(reqDto); ;
                billdoc.DownQty = 1;
                var res1 = _docrepository.Insert(billdoc);
                // A failed insert is reported as ParaErr5.
                if (!res1)
                {
                    res.ResCode = ResponseStatusCodeEnum.ParaErr5.GetHashCode();
                    res.ResMsg = ResponseStatusCodeEnum.ParaErr5.GetDescription();
                    return res;
                }
            }
           
                
           

            return res;
        }

        public SpecialPickMaterFeedBackResponse SpecialPickMaterFeedBack(SpecialPickMaterFeedBackRequest reqDto)
        {
            SpecialPickMaterFeedBackResponse res = new SpecialPickMaterFeedBackResponse();
            return res;
        }

        public MoveStockFeedBackResponse MoveStockFeedBack(MoveStockFeedBackRequest reqDto)
        {
            MoveStockFeedBackResponse res = new MoveStockFeedBackResponse();
            return res;
        }

        public GetCurStockListResponse GetCurStockList(GetCurStockListRequest reqDto)
        {
            GetCurStockListResponse res = new GetCurStockListResponse() { ResData = new List<ResDataItem>() };
           var totalcount=0;
            // Only InStk rows are listed, with optional substring filters on material code and
            // name. ToPageList fills totalcount with the full match count, and the Select then
            // runs in memory on the fetched page.
            var invnows = _billInvnowrepository.Context.Queryable<BillInvnow>().Where(p => p.InvStateCode == InvState.InStk.ToString())
                .WhereIF(!string.IsNullOrEmpty(reqDto.MatCode), p => p.MatCode.Contains(reqDto.MatCode))
                .WhereIF(!string.IsNullOrEmpty(reqDto.MatName), p => p.MatName.Contains(reqDto.MatName)).ToPageList(reqDto.PageIndex, reqDto.PageSize, ref totalcount).Select(p => new ResDataItem()
                {
                    MatCode = p.MatCode,
                    MatName = p.MatName,
                    MatBarCode = p.CLBarCode,
                    LocCell = p.PutCol.ToString(),
                    LocLayer = p.PutLayer.ToString(),
                    LocRow = p.PutRow.ToString(),
                    LocCode = p.PutRow.ToString()+ p.PutCol.ToString()+ p.PutLayer.ToString(),
                    RFID = p.RFIDBarCode,
                    UpdatedTime = p.EditTime,
                    Describe = "",
                });
            res.TotalCount=totalcount;
            res.ResData = invnows.ToList();
            return res;
        }

        public GetBarCodeInfoResponse GetBarCodeInfo(GetBarCodeInfoRequest reqDto)
        {
            GetBarCodeInfoResponse res = new GetBarCodeInfoResponse();
            return res;
        }       

       

        /// <summary>
        /// Job codes must be unique: a code that already exists returns 1002 before anything is
        /// written.
        /// </summary>
        public string AddJob(AddJobRequest request)
        {
            SRes SRes = new SRes();
            var codejobs= _sysJobrepository.Count(p=>p.Code==request.Code);
            if(codejobs>=1)
            {
                SRes.ResCode = 1002;
                SRes.ResMsg = "当前任务编码已存在";
                return SRes.ToCamelCaseString();
            }
            // If the job insert returns false, no relations are written and the default SRes is
            // returned.
            var isSuccess=  _sysJobrepository.Insert(_mapper.Map<SysJob>(request));
            if (isSuccess)
            {
                foreach (var item in request.JobList)
                {
                    // Each relation gets a new id. The job is queried again by code on every pass
                    // to find the id it was stored under, and that id becomes the relation's
                    // JobId.
                    item.Id = IdFactory.NewId();
                    SysJobApiRelation sysJobApiRelation = _mapper.Map<SysJobApiRelation>(item);
                    var job=_sysJobrepository.GetSingle(p=>p.Code==request.Code);
                    sysJobApiRelation.JobId = job.Id;
                    _sysJobApirepository.Insert(sysJobApiRelation);
                }
                
            }
            
           return SRes.ToCamelCaseString();
        }

        public string UpdateJobEntity(AddJobRequest request)
        {
            SRes SRes = new SRes();
            // The job is updated first; relations are updated one by one only after that succeeds,
            // and their results are not inspected.
            var isSuccess=_sysJobrepository.UpdateEntity(_mapper.Map<SysJob>(request));
            if (isSuccess)
            {
                foreach (var item in request.JobList)
                {                    
                    _sysJobApirepository.UpdateEntity(_mapper.Map<SysJobApiRelation>(item));
                }
            }
            else
            {
                // Only a failed job update changes the response, reporting Err5Insert.
                SRes.ResCode = ResponseStatusCodeEnum.Err5Insert.GetHashCode();
                SRes.ResMsg = "更新任务" + ResponseStatusCodeEnum.Err5Insert.GetDescription();
            }
           return SRes.ToCamelCaseString();
        }

        public AddJobRequest GetSysJobById(long id)
        {
            var job=  _sysJobrepository.GetById(id);
            var sysJobapis=_sysJobApirepository.GetList(p=>p.JobId == id);
            var request = _mapper.Map<List<JobApiRelation>>(sysJobapis);
            AddJobRequest addJobRequest= new AddJobRequest();
            // A list count is never negative, so in practice only the null check on the job
            // decides. For an unknown id, an empty AddJobRequest is returned.
            if(job!=null&& sysJobapis.Count >= 0)
            {
                addJobRequest.Id = job.Id;
                addJobRequest.Code = job.Code;
                addJobRequest.JobGroupName = job.JobGroupName;
                addJobRequest.TriggerGroupName = job.TriggerGroupName;
                addJobRequest.CronExpression=job.CronExpression;
                addJobRequest.JobType = job.JobType;
                addJobRequest.JobDescription = job.JobDescription;
                addJobRequest.TriggerDescription = job.TriggerDescription;
                addJobRequest.Name = job.Name;
                addJobRequest.TriggerName  = job.TriggerName;
                addJobRequest.JobList =request;
            }


            return addJobRequest;
        }

        public List<SysJobApiRelation> GetSysApiDetail(long id)
        {
            
            // Returns every relation whose JobId equals the given id, and an empty result when
            // none match.
            var sysJobapis = _sysJobApirepository.GetList(p => p.JobId == id);
            return sysJobapis;
        }

        public SRes<int> WcsTaskCallBack(WcsTaskCallBackRequest reqEntity)
        {
            var _wmsresult = new SRes<int>();
            // An empty TaskNum is rejected. A non-numeric TaskNum throws from int.Parse on the
            // next line, which sits outside the try block.
            if (string.IsNullOrEmpty(reqEntity.TaskNum))
            {
                _wmsresult.ResCode = ResponseStatusCodeEnum.ParaErr5.GetHashCode();
                _wmsresult.ResMsg = "任务号不能为空";
                return _wmsresult;
            }
            _wmsresult.ResData = int.Parse(reqEntity.TaskNum);
            try
            {
                // The task is looked up in the current task table; the old table is only written
                // to, further down.
                var wcstask = _taskrepository.GetFirst(p => p.ID == int.Parse(reqEntity.TaskNum));
                if (wcstask == null)
                {
                    _wmsresult.ResCode = ResponseStatusCodeEnum.Err_NotExistTask.GetHashCode();
                    _wmsresult.ResMsg = ResponseStatusCodeEnum.Err_NotExistTask.GetDescription();
                    return _wmsresult;
                }
                // res stays true when nothing needs updating, so status codes outside the accepted
                // range still return success.
                bool res = true;
                // Only callback statuses from SendCancel through End, inclusive, are applied.
                if (reqEntity.TaskStatus <= (int)TaskStatus.End && reqEntity.TaskStatus >= (int)TaskStatus.SendCancel)
                {
                    int taskstatus = wcstask.Status.GetHashCode(); string curpoint = wcstask.LastInteractionPoint;
                    string nextpoint = wcstask.AddrNext;
                    bool isupdate = false;
                    // A stored status of 1 or lower is promoted to Execute; any higher status is
                    // written back unchanged.
                    if ((int)wcstask.Status <= 1)
                    {
                        taskstatus = TaskStatus.Execute.GetHashCode();
                        isupdate = true;
                    }
                    // Each position is replaced only when the request gives a non-empty value that
                    // differs from the stored one.
                    if (!string.IsNullOrEmpty(reqEntity.CurPosition) && wcstask.LastInteractionPoint != reqEntity.CurPosition)
                    {
                        curpoint = reqEntity.CurPosition;
                        isupdate = true;
                    }
                    if (!string.IsNullOrEmpty(reqEntity.NextPosition) && wcstask.AddrNext != reqEntity.NextPosition)
                    {
                        nextpoint = reqEntity.NextPosition;
                        isupdate = true;
                    }
                    if (isupdate)
                    {
                        // The same three columns go to both tables. Because of the &&
                        // short-circuit, the old-table update runs only if the first update
                        // succeeded, and a failure in either one reports Err5Insert.
                        res = this._taskrepository.UpdateModelColumns(p => new WCS_TaskInfo()
                        {
                            Status = (TaskStatus)taskstatus,
                            LastInteractionPoint = curpoint,
                            AddrNext = nextpoint
                        }, p => p.ID == wcstask.ID);
                        res = res && this._wcstaskoldrepository.UpdateModelColumns(p => new WCS_TaskOld()
                        {
                            Status = (TaskStatus)taskstatus,
                            LastInteractionPoint = curpoint,
                            AddrNext = nextpoint
                        }, p => p.ID == wcstask.ID);
                        // The detail row is inserted whenever anything changed, even if the
                        // updates failed. It stores the request's positions as sent, which may be
                        // empty, and these writes are not wrapped in a transaction.
                        this._hjBillTaskDetail.Insert(new hjBillTaskDetail()
                        { CurPoint = reqEntity.CurPosition, NextPoint = reqEntity.NextPosition, TaskCode = wcstask.ID, ExecTime = DateTime.Now, Desc = "" });
                    }
                }
                if (!res)
                {
                    _wmsresult.ResCode = ResponseStatusCodeEnum.Err5Insert.GetHashCode();
                    _wmsresult.ResMsg = "更新任务进程" + ResponseStatusCodeEnum.Err5Insert.GetDescription();
                }
            }
            catch (Exception ex)
            {
                // Exceptions return the same code and message as a failed update, and the log
                // entry includes the request serialized as JSON.
                _wmsresult.ResCode = ResponseStatusCodeEnum.Err5Insert.GetHashCode();
                _wmsresult.ResMsg = "更新任务进程" + ResponseStatusCodeEnum.Err5Insert.GetDescription();
                _logger.LogInformation(ex.ToString() + "更新任务进程失败请求参数：" + JsonConvert.SerializeObject(reqEntity));
            }

            return _wmsresult;
        }
    }
}
