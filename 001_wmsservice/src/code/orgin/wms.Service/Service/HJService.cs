/*
 * Handles the hj warehouse service work: it reads and caches system configuration, exposes lookups
 * and column updates over SqlSugar repositories by expression, syncs material master data, and
 * turns copper-line requests into stock-in or empty-spool tasks. CopperLineReceiveInstr and
 * PdaCopperLineReceiveInstr branch on BusType and route to HjMaterialStockIn, CopperLineToEmptyCon
 * or both. For BusType 3 the stock-in must succeed before the empty-spool task is created. Add and
 * CopperLineToEmptyCon wrap their inserts in a transaction on the shared SqlSugarHelper.Db tenant.
 */
using AutoMapper;
using CSRedis;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Snowflake.Core;
using SqlSugar;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using wms.dataservice.IDataSetvice;
using wms.dto;
using wms.dto.request;
using wms.dto.request.hj;
using wms.dto.request.share;
using wms.dto.response;
using wms.dto.response.hj;
using wms.dto.response.share;
using wms.service.IService;
using wms.sqlsugar;
using wms.sqlsugar.model;
using wms.sqlsugar.model.hj;
using wms.util;
using wms.util.Ext;
using WCS.Entity.hj;

namespace wms.service.Service
{
    public partial class HJService : IHJService
    {
        private readonly IMapper _mapper;
        private readonly ILogger<HJService> _logger;
        private readonly IHJDataService _iHJDataService;

        /// <summary>
        /// Only the mapper, data service and logger arrive by constructor injection; the
        /// repositories below are built by the class itself.
        /// </summary>
        public HJService(IMapper mapper, IHJDataService iHJDataService, ILogger<HJService> logger)
        {
            _mapper = mapper;
            _logger = logger;
            _iHJDataService = iHJDataService;
        }
        /// <summary>
        /// Each repository is an expression-bodied property, so every access constructs a new
        /// Repository instance and no repository object is reused between calls.
        /// </summary>
        private Repository<hjBillDocument> _docrepository => new Repository<hjBillDocument>();
        private Repository<hjSysConfig> _sysconfigrepository => new Repository<hjSysConfig>();
        private Repository<hjBaseMater> _materrepository => new Repository<hjBaseMater>();
        private Repository<hjBillTask> _billTaskrepository => new Repository<hjBillTask>();
        private Repository<hjBaseWarehouse> _baseWareHouserepository => new Repository<hjBaseWarehouse>();
        private Repository<hjBaseWareLocation> _baseWareLocationrepository => new Repository<hjBaseWareLocation>();
        private Repository<hjBillFeedbackPush> _billFbackPushrepository => new Repository<hjBillFeedbackPush>();
        private Repository<hjBillContainer> _billGroupStockrepository => new Repository<hjBillContainer>();
        private Repository<SysJob> _sysJobrepository => new Repository<SysJob>();
        private Repository<SysJobApiRelation> _sysJobApirepository => new Repository<SysJobApiRelation>();

        private Repository<hjBillTaskDetail> _hjBillTaskDetail => new Repository<hjBillTaskDetail>();
        /// <summary>
        /// Add and CopperLineToEmptyCon bracket their repository writes with BeginTran and
        /// CommitTran on this handle, and call RollbackTran on any exception.
        /// </summary>
        private ITenant _db => SqlSugarHelper.Db;
        private Repository<BaseContinfo> _baseContinfo => new Repository<BaseContinfo>();
        /// <summary>
        /// WCS task tables go through RepositoryTask rather than Repository; the old-task and
        /// detail repositories write with InsertableSplitTable.
        /// </summary>
        private RepositoryTask<WCS_TaskInfo> _taskrepository => new RepositoryTask<WCS_TaskInfo>();
        private Repository<BillInvnow> _billInvnowrepository => new Repository<BillInvnow>();
        private Repository<BillInvinit> _billInvinitrepository => new Repository<BillInvinit>();
        private Repository<BillDocsinfo> _billdocrepository => new Repository<BillDocsinfo>();
        private RepositoryTask<WCS_TaskOld> _wcstaskoldrepository => new RepositoryTask<WCS_TaskOld>();

        private Repository<BillInvflow> _billInvflow => new Repository<BillInvflow>();
        private Repository<BillPushinfo> _billPushinforepository => new Repository<BillPushinfo>();
        private Repository<BaseWarecell> _basewarecellrepository => new Repository<BaseWarecell>();
        private Repository<BaseWarehouse> _basewarehouserepository => new Repository<BaseWarehouse>();
        private Repository<BaseMatinfo> _basematerrepository => new Repository<BaseMatinfo>();
        private RepositoryTask<WCS_TaskDtl> _taskdetailrepository => new RepositoryTask<WCS_TaskDtl>();

        /// <summary>
        /// Inserts one bill document inside a transaction, so true is returned only after a commit.
        /// </summary>
        public bool Add(hjBillDocument data1)
        {
            try
            {
                _db.BeginTran();
                _docrepository.Insert(data1);
                _db.CommitTran();
            }
            catch (Exception)
            {
                _db.RollbackTran();
                // A bare throw rethrows the original exception with its stack trace after the
                // rollback, so the caller still sees the failure.
                throw;
            }
            return true;
        }

        /// <summary>
        /// 根据Code获取系统配置
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public string GetSysConfigContentByCode(string code)
        {
            // Cached values are stored as content|default, and a hit returns the text before the
            // first '|' without touching the database; for example, cached '5|3' yields '5'.
            string valueRedis = RedisHelper.Get("sys_config" + code);
            if (!string.IsNullOrEmpty(valueRedis))
            {
                return valueRedis.Split('|')[0];
            }
            // On a cache miss or an empty cached value, the row is read by Code. A missing row
            // raises an exception naming the code instead of returning null.
            var list = _sysconfigrepository.GetSingle(p => p.Code == code);
            if (list == null)
            {
                throw new Exception("数据表没有配置" + code);
            }
            string content = list.SContent;
            string defaultval = list.Default1;
            // Caches SContent and Default1 together under the same key, with -1 passed as the
            // expiry argument, and returns only the content, as the cached path does.
            RedisHelper.Set("sys_config" + code, content + "|" + defaultval, -1);
            return content;
        }


        /// <summary>
        /// 根据Code获取系统配置
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public hjSysConfig GetSysConfigByCode(string code)
        {
            // Bypasses the Redis cache and returns the whole row, including Default1, rather than
            // just the content string.
            return _sysconfigrepository.GetSingle(p => p.Code == code);

        }


        /// <summary>
        /// The caller's expression is handed unchanged to the repository's GetSingle.
        /// </summary>
        public hjBaseMater GetBaseMaterByExpression(Expression<Func<hjBaseMater, bool>> WhereExpression)
        {
            return _materrepository.GetSingle(WhereExpression);
        }

        public hjSysConfig GetSysConfigByExpression(Expression<Func<hjSysConfig, bool>> WhereExpression)
        {
            return _sysconfigrepository.GetSingle(WhereExpression);
        }

        public hjBillDocument GetBillDocumentByExpression(Expression<Func<hjBillDocument, bool>> WhereExpression)
        {
            return _docrepository.GetSingle(WhereExpression);
        }


        /// <summary>
        /// Returns every feedback-push row matching the caller's expression, via the repository's
        /// GetList.
        /// </summary>
        public List<hjBillFeedbackPush> GetBillFeedbackList(Expression<Func<hjBillFeedbackPush, bool>> WhereExpression)
        {
            return _billFbackPushrepository.GetList(WhereExpression);
        }
        /// <summary>
        /// Same as GetBillFeedbackList, but over the BillPushinfo table.
        /// </summary>
        public List<BillPushinfo> GetBillFeedbackList1(Expression<Func<BillPushinfo, bool>> WhereExpression)
        {
            return _billPushinforepository.GetList(WhereExpression);
        }

        /// <summary>
        /// Updates only the columns built by updateModel.Columns, on rows matching
        /// updateModel.WhereExpression, and returns the repository's result.
        /// </summary>
        public bool UpdateBillFeedbackPushModelColumns(UpdateModelColumns<hjBillFeedbackPush> updateModel)
        {
            return _billFbackPushrepository.Update(updateModel.Columns, updateModel.WhereExpression);
        }

        public bool UpdateSysConfigModelColumns(UpdateModelColumns<hjSysConfig> updateModel)
        {
            return _sysconfigrepository.Update(updateModel.Columns, updateModel.WhereExpression);
        }

        public SRes SyncMaterInfo(HJSyncMaterInfoListRequest ResData)
        {
            var resContent = new SRes();
            // Each item is upserted by MatCode with no surrounding transaction, so an exception
            // partway through the list leaves the earlier items written.
            foreach (var item in ResData.ListInfo)
            {
                // Stamped on the incoming item before either branch reads it.
                item.UpdatedTime = DateTime.Now.ToString();
                if (_basematerrepository.IsAny(p => p.Code == item.MatCode))
                {
                    // For an existing material, only IsHold, HoldDuration, Name, EditTime and
                    // Description are overwritten; other stored columns keep their values.
                    _basematerrepository.UpdateModelColumns(x => new BaseMatinfo
                    {
                        IsHold = item.IsHold,
                        HoldDuration = item.HoldDuration,
                        Name = item.MatName,
                        EditTime = DateTime.Now,
                        Description = item.Describe
                    }, x => x.Code == item.MatCode);
                }
                else
                {
                    // For a new material, AutoMapper builds the entity from the request item and
                    // then AddTime is set.
                    var newBaseMat = _mapper.Map<BaseMatinfo>(item);
                    newBaseMat.AddTime = DateTime.Now;
                    _basematerrepository.Insert(newBaseMat);
                }
            }
            // The SRes is returned as constructed; the outcome of each item is not reported.
            return resContent;
        }

        /// <summary>
        /// 镀铜线物料入库指令
        /// </summary>
        /// <param name="reqDto"></param>
        /// <returns></returns>
        public SRes CopperLineReceiveInstr(CopperLineRequest reqDto)
        {
            var resContent = new SRes();
            // The stock-in request is mapped and pinned to floor 1 for every BusType, even though
            // BusType 1 never uses it.
            var copperLineReq = _mapper.Map<HjMaterialStockInRequest>(reqDto);
            copperLineReq.Floor = 1;
            // BusType selects the flow. 1 only creates the empty-spool task; 2 checks the RFID,
            // then stocks in; 3 stocks in, then creates the empty-spool task; 5 stocks in. Any
            // other value returns the new SRes untouched.
            if (reqDto.BusType == 1)//倒空轮
            {
                return CopperLineToEmptyCon(reqDto);
            }
            else if (reqDto.BusType == 2)//质检倒卷
            {

                // An RFID of any length other than 12, for example 11 characters, returns
                // RFIDLENERR before anything is stored.
                if (reqDto.RFID.Length != 12)
                {
                    resContent.ResCode = ResponseStatusCodeEnum.RFIDLENERR.GetHashCode();
                    resContent.ResMsg = "MES上传的RFID长度不等于12位";
                    return resContent;
                }
                resContent = HjMaterialStockIn(copperLineReq);

            }
            else if (reqDto.BusType == 3)//整轮生产
            {
                  resContent = HjMaterialStockIn(copperLineReq);

                // If the stock-in fails, its result is returned and no empty-spool task is
                // created.
                if (resContent.ResCode != ResponseStatusCodeEnum.success.GetHashCode())
                    return resContent;

                resContent = CopperLineToEmptyCon(reqDto);//空轮入空托盘库位
            }
            else if (reqDto.BusType == 5)//test
            {
               resContent = HjMaterialStockIn(copperLineReq);
            }
            return resContent;
        }


        /// <summary>
        /// pda镀铜线物料入库指令
        /// </summary>
        /// <param name="reqDto"></param>
        /// <returns></returns>
        public SRes PdaCopperLineReceiveInstr(CopperLineRequest reqDto)
        {
            // Uses the same BusType routing as CopperLineReceiveInstr, but overwrites the request
            // fields with fixed values in each branch, and BusType 2 has no RFID length check.
            var resContent = new SRes();
            var copperLineReq = _mapper.Map<HjMaterialStockInRequest>(reqDto);
            copperLineReq.Floor = 1;
            if (reqDto.BusType == 1)//倒空轮
            {
                // Clears the descriptive fields and fixes warehouse hjhouse and spool type 800
                // before creating the task; CopperLineToEmptyCon reads only WbCode from reqDto.
                reqDto.RFID = "";
                reqDto.MatCode = "";
                reqDto.MatBarCode = "";
                reqDto.WareCode = "hjhouse";
                reqDto.ProductDate = "";
                reqDto.IsFast = "";
                reqDto.SpoolType = "800";
                reqDto.ProductCode = "";
                reqDto.OrderCode = "";
                reqDto.WorkOrder = "";
                reqDto.Grade = "";
                reqDto.Length = 0;
                reqDto.UpdatedTime = "";
                reqDto.IsRework = "";
                return CopperLineToEmptyCon(reqDto);
            }
            else if (reqDto.BusType == 2)//质检倒卷
            {
                // Fills the mapped request with fixed material and order values. MatBarCode gets a
                // fresh GUID, so each call is stored under a distinct barcode.
                copperLineReq.MatCode = "53192H09";
                copperLineReq.MatBarCode = Guid.NewGuid().ToString();
                copperLineReq.WareCode = "hjhouse";
                copperLineReq.ProductDate = DateTime.Now.ToString();
                copperLineReq.IsFast = "0";
                copperLineReq.SpoolType = "800";
                copperLineReq.ProductCode = "A";
                copperLineReq.OrderCode = "123123";
                copperLineReq.WorkOrder = "123123";
                copperLineReq.Grade = "A";
                copperLineReq.Length = 111;
                copperLineReq.UpdatedTime = DateTime.Now.ToString();
                copperLineReq.IsRework = "0";
                resContent = HjMaterialStockIn(copperLineReq);

            }
            else if (reqDto.BusType == 3)//整轮生产
            {
                // reqDto and copperLineReq are filled separately with the same fixed values, but
                // each gets its own NewGuid, so their MatBarCode values differ.
                reqDto.MatCode = "53192H09";
                reqDto.MatBarCode = Guid.NewGuid().ToString();
                reqDto.WareCode = "hjhouse";
                reqDto.ProductDate = DateTime.Now.ToString();
                reqDto.IsFast = "0";
                reqDto.SpoolType = "800";
                reqDto.ProductCode = "A";
                reqDto.OrderCode = "123123";
                reqDto.WorkOrder = "123123";
                reqDto.Grade = "A";
                reqDto.Length = 111;
                reqDto.UpdatedTime = DateTime.Now.ToString();
                reqDto.IsRework = "0";
                copperLineReq.MatCode = "53192H09";
                copperLineReq.MatBarCode = Guid.NewGuid().ToString();
                copperLineReq.WareCode = "hjhouse";
                copperLineReq.ProductDate = DateTime.Now.ToString();
                copperLineReq.IsFast = "0";
                copperLineReq.SpoolType = "800";
                copperLineReq.ProductCode = "A";
                copperLineReq.OrderCode = "123123";
                copperLineReq.WorkOrder = "123123";
                copperLineReq.Grade = "A";
                copperLineReq.Length = 111;
                copperLineReq.UpdatedTime = DateTime.Now.ToString();
                copperLineReq.IsRework = "0";
                resContent = HjMaterialStockIn(copperLineReq);
                // The empty-spool task is created only after a successful stock-in.
                if (resContent.ResCode != ResponseStatusCodeEnum.success.GetHashCode())
                    return resContent;

                resContent = CopperLineToEmptyCon(reqDto);//空轮入空托盘库位
            }
            else if (reqDto.BusType == 5)//test
            {
                // BusType 5 uses material code 01HJW800Empty, reuses the RFID as the barcode, and
                // leaves grade and the fast flag blank.
                copperLineReq.Grade = "";
                copperLineReq.IsFast = "";
                copperLineReq.WareCode = "hjhouse";
                copperLineReq.SpoolType = "800";
                copperLineReq.MatCode = "01HJW800Empty";
                copperLineReq.MatBarCode = copperLineReq.RFID;
                copperLineReq.UpdatedTime = DateTime.Now.ToString();
                copperLineReq.ProductDate = DateTime.Now.ToString();
                resContent = HjMaterialStockIn(copperLineReq);
            }

            return resContent;
        }




        /// <summary>
        /// 镀铜线补空轮下发任务
        /// </summary>
        /// <param name="reqDto"></param>
        /// <returns></returns>
        public SRes CopperLineToEmptyCon(CopperLineRequest reqDto)
        {
            var resContent = new SRes();
            // The source address comes from the CopperLineToEmptyAreaCode app setting, while the
            // destination and workbench are both the request's WbCode.
            string CopperLineToEmptyAreaCode = AppSettings.GetConfig("CopperLineToEmptyAreaCode");//空轮输送线的出库口

            // The BusType text stored on the task is this enum member's description, read through
            // EnumExt.GetDescription.
            TaskBusType tessstmm = TaskBusType.合金到镀铜缓存区;
            string Losttsttt = EnumExt.GetDescription(tessstmm);

            var taskInfo = new WCS_TaskInfo
            {
                Type = TaskType.空托盘入库任务,
                Status = TaskStatus.刚刚创建,
                Priority = 0,
                Device = "",
                SrmStation = "",
                AddrFrom = CopperLineToEmptyAreaCode,
                AddrTo = reqDto.WbCode,
                LastInteractionPoint = "",
                BarCode = "",
                Floor = 1,
                Length = 0,
                AddTime = DateTime.Now,
                StartTime = DateTime.Now,
                DocID = 0,
                PalletType = (short)PalletTypeEnum.空轮,
                ProdLine = (short)CommonEnum.镀铜生产线,
                AddWho = "wms",
                WarehouseCode = "hjhouse",
                Enabled = true,
                WorkBench = reqDto.WbCode,
                BusType = Losttsttt
            };

            // The history copy is mapped before the insert, so the generated ID is copied across
            // afterwards.
            var taskInfoOld = _mapper.Map<WCS_TaskOld>(taskInfo);
            try
            {
                _db.BeginTran();

                // InsertReturnEntity yields the row with its database ID, which links the history
                // row and the detail row to this task.
                var tinfo = _taskrepository.InsertReturnEntity(taskInfo);

                // The history row reuses the live task's ID, so both tables refer to the same
                // task.
                taskInfoOld.ID = tinfo.ID;

                //根据条码创建时间切分表
                _wcstaskoldrepository.InsertableSplitTable(taskInfoOld);

                //任务描述创建
                var taskDtl = new WCS_TaskDtl
                {
                    ID = Guid.NewGuid(),
                    CurPoint = CopperLineToEmptyAreaCode,
                    AddTime = DateTime.Now,
                    AddWho = "wms",
                    Enabled = true,
                    ParentTaskCode = tinfo.ID,
                    Desc = CopperLineToEmptyAreaCode + "合金镀铜线补空轮"
                };
                // The detail row points back to the task through ParentTaskCode, and its Desc
                // starts with the source address.
                _taskdetailrepository.InsertableSplitTable(taskDtl);
                _db.CommitTran();
            }
            catch (Exception ex)
            {
                // A failure in any of the three inserts rolls all of them back and is reported as
                // TASKERR with its description. The exception is logged, not rethrown.
                _db.RollbackTran();
                resContent.ResCode = ResponseStatusCodeEnum.TASKERR.GetHashCode();
                resContent.ResMsg = ResponseStatusCodeEnum.TASKERR.GetDescription();
                _logger.LogInformation("保存任务异常：" + ex.ToString());
                return resContent;
            }

            // On success, the SRes is returned as constructed.
            return resContent;

        }
    }
}
