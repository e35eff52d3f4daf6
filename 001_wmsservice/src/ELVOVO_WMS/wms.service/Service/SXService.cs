/*
 * SXService is the service layer over the sx tables. It reads and writes them through SqlSugar
 * repositories. Configuration reads go through a Redis cache keyed by code. Material sync upserts
 * rows one at a time. Document inserts run inside a transaction opened on the shared
 * SqlSugarHelper.Db. Each repository property below builds a fresh Repository on every access, so
 * no repository state is kept between calls. Only Add opens a transaction; the other writes run
 * outside one.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using AutoMapper;
using Microsoft.Extensions.Logging;
using SqlSugar;
using wms.dataservice.IDataSetvice;
using wms.dto.request.sx;
using wms.dto.response;
using wms.dto.response.sx;
using wms.service.IService;
using wms.sqlsugar;
using wms.sqlsugar.model;
using wms.sqlsugar.model.sx;

namespace wms.service.Service
{
    public class SXService : ISXService
    {
        private readonly IMapper _mapper;
        private readonly ILogger<SXService> _logger;
        private readonly ISXDataService _sxtDataService;

        public SXService(IMapper mapper, ILogger<SXService> logger, ISXDataService sxtDataService)
        {
            _mapper = mapper;
            _logger = logger;
            _sxtDataService = sxtDataService;
        }

        /// <summary>
        /// Expression-bodied properties, not fields: each read of _docrepository and its siblings
        /// creates a new Repository&lt;T&gt;.
        /// </summary>
        private Repository<sxBillDocument> _docrepository => new Repository<sxBillDocument>();
        private Repository<sxBaseContainer> _sxBaseContainer => new Repository<sxBaseContainer>();
        private Repository<sxSysConfig> _sysconfigrepository => new Repository<sxSysConfig>();
        private Repository<sxBaseMater> _materrepository => new Repository<sxBaseMater>();
        private Repository<sxBillTask> _billTaskrepository => new Repository<sxBillTask>();
        private Repository<sxBaseWarehouse> _baseWareHouserepository => new Repository<sxBaseWarehouse>();
        private Repository<sxBaseWareLocation> _baseWareLocationrepository => new Repository<sxBaseWareLocation>();
        private Repository<sxBillBarcode> _billBarcoderepository => new Repository<sxBillBarcode>();
        private Repository<sxBillFeedbackPush> _billFbackPushrepository => new Repository<sxBillFeedbackPush>();
        private Repository<sxBillContainer> _billGroupStockrepository => new Repository<sxBillContainer>();
        private Repository<sxBillTaskHistory> _billTaskHistoryrepository => new Repository<sxBillTaskHistory>();
        private Repository<sxSysJob> _sysJobrepository => new Repository<sxSysJob>();
        private Repository<sxSysJobApiRelation> _sysJobApirepository => new Repository<sxSysJobApiRelation>();
        private Repository<sxBillInvFlow> _sxBillInvFlow => new Repository<sxBillInvFlow>();
        private Repository<sxBillTaskDetail> _sxBillTaskDetail => new Repository<sxBillTaskDetail>();
        private Repository<sxBillLocationMap> _sxBillLocationMap => new Repository<sxBillLocationMap>();
        /// <summary>
        /// The transaction calls in Add go through this shared tenant object, not through a
        /// repository.
        /// </summary>
        private ITenant _db => SqlSugarHelper.Db;

        /// <summary>
        /// Inserts one document inside a transaction. On any exception it rolls back and rethrows,
        /// so the method either returns true or throws and never returns false.
        /// </summary>
        public bool Add(sxBillDocument data1)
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
                throw;
            }
            return true;
        }

        /// <summary>
        /// Reads Redis first under the key "sys_config" plus the code. On a miss it loads the row,
        /// throws if there is none, and caches "content|default" for later calls.
        /// </summary>
        public string GetSysConfigContentByCode(string code)
        {
            string cached = RedisHelper.Get("sys_config" + code);
            if (!string.IsNullOrEmpty(cached))
            {
                // Only the text before the first '|' is returned. For example, a cached value
                // "5|3" yields "5". Because the cached value always contains the separator, an
                // empty content still counts as a hit and returns "".
                return cached.Split('|')[0];
            }
            sxSysConfig config = _sysconfigrepository.GetSingle(p => p.Code == code);
            if (config == null)
            {
                throw new Exception("数据表没有配置" + code);
            }
            string content = config.SContent;
            string defaultValue = config.Default1;
            // The default value is stored next to the content but is never returned by this
            // method.
            RedisHelper.Set("sys_config" + code, content + "|" + defaultValue);
            return content;
        }

        public sxSysConfig GetSysConfigByCode(string code)
        {
            return _sysconfigrepository.GetSingle(p => p.Code == code);
        }

        public sxBaseMater GetBaseMaterByExpression(Expression<Func<sxBaseMater, bool>> WhereExpression)
        {
            return _materrepository.GetSingle(WhereExpression);
        }

        public sxSysConfig GetSysConfigByExpression(Expression<Func<sxSysConfig, bool>> WhereExpression)
        {
            return _sysconfigrepository.GetSingle(WhereExpression);
        }

        public sxBillDocument GetBillDocumentByExpression(Expression<Func<sxBillDocument, bool>> WhereExpression)
        {
            return _docrepository.GetSingle(WhereExpression);
        }

        public List<sxBillFeedbackPush> GetBillFeedbackList(Expression<Func<sxBillFeedbackPush, bool>> WhereExpression)
        {
            return _billFbackPushrepository.GetList(WhereExpression);
        }

        /// <summary>
        /// Updates the given columns on every config row matching the expression and returns the
        /// repository's result.
        /// </summary>
        public bool UpdateSysConfigModelColumns(UpdateModelColumns<sxSysConfig> updateModel)
        {
            return _sysconfigrepository.Update(updateModel.Columns, updateModel.WhereExpression);
        }

        /// <summary>
        /// Each item is matched to a material by MatCode. An existing row gets only IsHold and
        /// HoldDuration overwritten, and its other columns are left as they were. A new code is
        /// mapped through AutoMapper and inserted. Items are processed one by one without a
        /// transaction, so a failure midway leaves earlier items already written.
        /// </summary>
        public bool SyncMaterInfo(List<SXSyncMaterInfoResponseItem> ResData)
        {
            foreach (var item in ResData)
            {
                if (_materrepository.IsAny(p => p.Code == item.MatCode))
                {
                    _materrepository.UpdateModelColumns(p => new sxBaseMater() { IsHold = item.IsHold, HoldDuration = item.HoldDuration }, p => p.Code == item.MatCode);
                }
                else
                {
                    var mater = _mapper.Map<sxBaseMater>(item);
                    _materrepository.Insert(mater);
                }
            }
            return true;
        }

        public SRes SpoolMaterialInfoTrans(SxSpoolMaterialInfoTransRequest reqDto)
        {
            SRes res = new SRes();
            return res;
        }

        public SRes StockChange(SxStockChangeRequest reqDto)
        {
            SRes res = new SRes();
            return res;
        }
    }
}
