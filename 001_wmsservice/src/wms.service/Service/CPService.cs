/*
 * Serves the cp warehouse tables with one repository property per entity, backing lookups by code
 * or by a caller-supplied expression, a transactional document insert, a Redis-cached read of
 * system parameters and an upsert of material master rows fed from an external sync. Each
 * repository property builds a new Repository on every access, so no repository state carries
 * between calls, while transaction control goes through the shared SqlSugarHelper.Db client.
 */
using AutoMapper;
using Microsoft.Extensions.Logging;
using SqlSugar;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using wms.dataservice;
using wms.dataservice.IDataSetvice;
using wms.dto;
using wms.dto.request;
using wms.dto.request.cp;
using wms.dto.response;
using wms.dto.response.cp;
using wms.service.IService;
using wms.sqlsugar;
using wms.sqlsugar.model;
using wms.sqlsugar.model.cp;
using wms.util.config;

namespace wms.service.Service
{
    public class CPService : ICPService
    {
        private readonly IMapper _mapper;
        private readonly ILogger<CPService> _logger;
        private readonly ICPDataService _cptDataService;

        /// <summary>
        /// Collaborators arrive by injection; the mapper is what SyncMaterInfo uses to turn a sync
        /// item into a new cpBaseMater row.
        /// </summary>
        public CPService(IMapper mapper, ILogger<CPService> logger, ICPDataService cptDataService)
        {
            _mapper = mapper;
            _logger = logger;
            _cptDataService = cptDataService;
        }

        /// <summary>
        /// Expression-bodied getter: every read of this property, and of those below, constructs a
        /// new Repository, so two uses within one method work through two separate instances.
        /// </summary>
        private Repository<cpBillDocument> _docrepository { get => new Repository<cpBillDocument>(); }
        private Repository<cpBaseContainer> _cpBaseContainer { get => new Repository<cpBaseContainer>(); }
        private Repository<cpSysConfig> _sysconfigrepository { get => new Repository<cpSysConfig>(); }
        private Repository<cpBaseMater> _materrepository { get => new Repository<cpBaseMater>(); }
        private Repository<cpBillTask> _billTaskrepository { get => new Repository<cpBillTask>(); }
        private Repository<cpBaseWarehouse> _baseWareHouserepository { get => new Repository<cpBaseWarehouse>(); }
        private Repository<cpBaseWareLocation> _baseWareLocationrepository { get => new Repository<cpBaseWareLocation>(); }
        private Repository<cpBillBarcode> _billBarcoderepository { get => new Repository<cpBillBarcode>(); }
        private Repository<cpBillFeedbackPush> _billFbackPushrepository { get => new Repository<cpBillFeedbackPush>(); }
        private Repository<cpBillContainer> _billGroupStockrepository { get => new Repository<cpBillContainer>(); }
        private Repository<cpBillTaskHistory> _billTaskHistoryrepository { get => new Repository<cpBillTaskHistory>(); }

        private Repository<cpSysJob> _sysJobrepository { get => new Repository<cpSysJob>(); }
        private Repository<cpSysJobApiRelation> _sysJobApirepository { get => new Repository<cpSysJobApiRelation>(); }

        private Repository<cpBillInvFlow> _cpBillInvFlow { get => new Repository<cpBillInvFlow>(); }

        private Repository<cpBillTaskDetail> _cpBillTaskDetail { get => new Repository<cpBillTaskDetail>(); }
        private Repository<cpBillLocationMap> _cpBillLocationMap { get => new Repository<cpBillLocationMap>(); }




        /// <summary>
        /// The shared SqlSugar client seen as ITenant, which supplies the BeginTran, CommitTran and
        /// RollbackTran calls that Add relies on.
        /// </summary>
        private ITenant _db { get => SqlSugarHelper.Db; }
        #region 数据库相关

        public bool Add(cpBillDocument data1)
        {
            try
            {
                // The transaction opens on the shared client before the insert so the write can be
                // undone if it throws.
                _db.BeginTran();
                var s = _docrepository.Insert(data1);
                _db.CommitTran();
            }
            catch (Exception)
            {
                // Any failure rolls the transaction back and rethrows the original exception with
                // its stack trace intact, so callers never receive false; true is reached only
                // after a commit.
                _db.RollbackTran();
                throw;
            }
            return true;
        }

        /// <summary>
        ///  获取系统参数表的值
        /// </summary>
        /// <param name="code">参数编码</param>
        /// <returns></returns>
        public string GetSysConfigContentByCode(string code)
        {
            // The cache key is the literal prefix sys_config joined directly to the code, with no
            // separator.
            var sysConfigStr = RedisHelper.Get("sys_config" + code);
            if (!string.IsNullOrEmpty(sysConfigStr))
            {
                // Cached entries hold the value and the default joined by '|', so the text before
                // the first '|' is the value: an entry "30|10" yields "30". A value that itself
                // contains '|' comes back cut at its first '|'.
                return sysConfigStr.Split('|')[0];
            }
            else
            {
                // On a cache miss the table is read, and an unknown code throws rather than
                // returning null.
                var Model = _sysconfigrepository.GetSingle(p => p.Code == code);
                if (Model == null)
                {
                    throw new Exception("数据表没有配置" + code);
                }
                string value = Model.SContent;
                string defaultValue = Model.Default1;
                // Stores the value together with Default1 so later calls skip the database; an
                // empty SContent is cached as "|" plus the default, which is non-empty and is
                // therefore still served from the cache as an empty string.
                RedisHelper.Set("sys_config" + code, $"{value}|{defaultValue}");
                return value;
            }
        }

        /// <summary>
        /// 获取系统配置表根据code获取
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public cpSysConfig GetSysConfigByCode(string code)
        {
            // Reads the table directly, bypassing both the Redis entry kept by
            // GetSysConfigContentByCode and its exception for an unknown code.
            return _sysconfigrepository.GetSingle(p => p.Code == code);
        }


        /// <summary>
        /// 获取物料主表持Expression
        /// </summary>
        /// <param name="WhereExpression"></param>
        /// <returns></returns>
        public cpBaseMater GetBaseMaterByExpression(Expression<Func<cpBaseMater, bool>> WhereExpression)
        {
            return _materrepository.GetSingle(WhereExpression);
        }

        /// <summary>
        /// 系统参数表根据Expression返回第一条
        /// </summary>
        /// <param name="WhereExpression"></param>
        /// <returns></returns>
        public cpSysConfig GetSysConfigByExpression(Expression<Func<cpSysConfig, bool>> WhereExpression)
        {
            return _sysconfigrepository.GetSingle(WhereExpression);
        }

        /// <summary>
        /// 单据主表根据Expression返回第一条
        /// </summary>
        /// <param name="WhereExpression"></param>
        /// <returns></returns>
        public cpBillDocument GetBillDocumentByExpression(Expression<Func<cpBillDocument, bool>> WhereExpression)
        {
            return _docrepository.GetSingle(WhereExpression);
        }

        /// <summary>
        /// 单据反馈表
        /// </summary>
        /// <param name="WhereExpression"></param>
        /// <returns></returns>
        public List<cpBillFeedbackPush> GetBillFeedbackList(Expression<Func<cpBillFeedbackPush, bool>> WhereExpression)
        {
            return _billFbackPushrepository.GetList(WhereExpression);
        }

        /// <summary>
        /// 更新系统配置表根据表达式
        /// </summary>
        /// <param name="updateModel"></param>
        /// <returns></returns>
        public bool UpdateSysConfigModelColumns(UpdateModelColumns<cpSysConfig> updateModel)
        {
            // Writes only the columns chosen by updateModel.Columns on rows matching its
            // WhereExpression; the Redis entry read by GetSysConfigContentByCode is left as it
            // was, so that method can keep returning the earlier value while the entry exists.
            return _sysconfigrepository.Update(updateModel.Columns, updateModel.WhereExpression);
        }

        #endregion 数据库相关


        #region 业务接口


        /// <summary>
        /// Upserts material rows keyed by code: a code already present gets only IsHold and
        /// HoldDuration rewritten, and a new code is inserted with every field AutoMapper maps from
        /// the item.
        /// </summary>
        public bool SyncMaterInfo(List<CPSyncMaterInfoResponseItem> ResData)
        {

            // Items are written one at a time and no transaction is opened here, so an exception
            // stops the loop with earlier items already saved and propagates to the caller. If two
            // items share a MatCode, the first inserts and the second, now finding the row,
            // updates its hold fields.
            foreach (var item in ResData)
            {
                if (_materrepository.IsAny(p => p.Code == item.MatCode) == true)
                {
                    //更新          
                    _materrepository.UpdateModelColumns(p => new cpBaseMater { IsHold = item.IsHold, HoldDuration = item.HoldDuration }, p => p.Code == item.MatCode);
                }
                else
                {
                    //新增
                    var model = _mapper.Map<cpBaseMater>(item);
                    _materrepository.Insert(model);
                }
            }
            // True is returned whenever the loop finishes, including for an empty list; a null
            // list throws as the foreach starts.
            bool b = true;
            return b;
        }

        /// <summary>
        /// 物料收货WMS回传检重结果给WCS
        /// </summary>
        /// <param name="reqDto"></param>
        /// <returns></returns>
        public SRes SpoolMaterialInfoTrans(SpoolMaterialInfoTransRequest reqDto)
        {
            SRes sRes = new SRes();
            return sRes;
        }

        /// <summary>
        /// 10.3	销售类出库单传输任务
        /// </summary>
        /// <param name="reqDto"></param>
        /// <returns></returns>
        public SRes SalesDocTrans(SalesDocTransRequest reqDto)
        {
            SRes sRes = new SRes();
            return sRes;
        }

        /// <summary>
        /// 10.4	销售类退货单传输任务
        /// </summary>
        /// <param name="reqDto"></param>
        /// <returns></returns>
        public SRes SalesBackDocTrans(SalesDocTransRequest reqDto)
        {
            SRes sRes = new SRes();
            return sRes;
        }
        /// <summary>
        /// 10.6	封车到库口传输任务给WCS
        /// </summary>
        /// <param name="reqDto"></param>
        /// <returns></returns>
        public SRes ComPushApiResInfo(ComPushApiResInfoRequest reqDto)
        {
            SRes sRes = new SRes();
            return sRes;
        }
        /// <summary>
        /// 10.13	异常物料出库申请
        /// </summary>
        /// <param name="reqDto"></param>
        /// <returns></returns>
        public SRes ErrorMaterialStockOut(ErrorMaterialStockOutRequest reqDto)
        {
            SRes sRes = new SRes();
            return sRes;
        }
        /// <summary>
        /// 10.17	库存调整
        /// </summary>
        /// <param name="reqDto"></param>
        /// <returns></returns>
        public SRes StockChange(CpStockChangeRequest reqDto)
        {
            SRes sRes = new SRes();
            return sRes;
        }
        /// <summary>
        /// 10.18	料框状态变动
        /// </summary>
        /// <param name="reqDto"></param>
        /// <returns></returns>
        public StockStateChangeResponse StockStateChange(StockStateChangeRequest reqDto)
        {
            StockStateChangeResponse sRes = new StockStateChangeResponse();
            return sRes;
        }
        #endregion 业务接口
    }
}
