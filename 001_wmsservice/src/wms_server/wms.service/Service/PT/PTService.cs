/*
 * Handles the PT area of the warehouse service: it reads system configuration through a Redis
 * cache, syncs material master data, and records purchase receipts as a bill document plus one
 * initial-inventory row per received item. Every call works through short-lived repositories that
 * the entity-named properties create. A new purchase bill writes its inventory rows first and only
 * then writes its document row. A repeated bill code only refreshes the stored item JSON. Feedback
 * pushes are picked one at a time for retry, and their status is written back through the
 * column-update helper.
 */
using AutoMapper;
using Microsoft.Extensions.Logging;
using SqlSugar;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using wms.dataservice.IDataSetvice;
using wms.dto;
using wms.dto.pt;
using wms.dto.request.pt;
using wms.dto.response;
using wms.dto.response.pt;
using wms.service.IService;
using wms.sqlsugar;
using wms.sqlsugar.model;
using wms.sqlsugar.model.pt;
using wms.util;
using wms.util.Ext;

namespace wms.service.Service
{
    public partial class PTService : IPTService
    {
        private readonly IMapper _mapper;
        private readonly ILogger<PTService> _logger;

        private readonly IPTDataService _iptDataService;

        /// <summary>
        /// Only stores the injected mapper, logger and PT data service; the repositories below are
        /// not injected.
        /// </summary>
        public PTService(IMapper mapper, ILogger<PTService> logger, IPTDataService iptDataService)
        {
            this._mapper = mapper;
            this._logger = logger;
            this._iptDataService = iptDataService;
        }
        /// <summary>
        /// Each of these expression-bodied properties builds a new repository on every access, so
        /// two uses in one method touch two separate instances.
        /// </summary>
        private Repository<ptBaseContainer> _ptbaseContInfo => new Repository<ptBaseContainer>();
        private Repository<ptSysConfig> _sysconfigrepository => new Repository<ptSysConfig>();
        private Repository<ptBaseMater> _materrepository => new Repository<ptBaseMater>();
        private RepositoryTask<ptWCS_TaskInfo> _ptwcsTaskinfo => new RepositoryTask<ptWCS_TaskInfo>();
        private Repository<ptBaseWarehouse> _baseWareHouserepository => new Repository<ptBaseWarehouse>();
        private Repository<ptBaseWareLocation> _baseWareLocationrepository => new Repository<ptBaseWareLocation>();
        private Repository<ptBillDocsinfo> _docrepository => new Repository<ptBillDocsinfo>();
        private Repository<ptBillPushinfo> _ptbillPushinfo => new Repository<ptBillPushinfo>();
        private RepositoryTask<ptWCS_TaskOld> _ptwcsTaskold => new RepositoryTask<ptWCS_TaskOld>();  //wcs 任务完成记录.
        private Repository<ptSysJob> _sysJobrepository => new Repository<ptSysJob>();
        private Repository<ptSysJobApiRelation> _sysJobApirepository => new Repository<ptSysJobApiRelation>();
        private Repository<ptBillInvFlow> _ptBillInvFlow => new Repository<ptBillInvFlow>();
        private Repository<ptBillInvnow> _ptbillInvnow => new Repository<ptBillInvnow>();
        private Repository<ptBillInvinit> _ptbillInvinit => new Repository<ptBillInvinit>();
        //wcs任务明细
        private RepositoryTask<ptWCS_TaskDtl> _ptwcsTaskdtl => new RepositoryTask<ptWCS_TaskDtl>();
        //扫码信息中间件.
        private Repository<ptBillMesmiddle> _ptbillmes=> new Repository<ptBillMesmiddle>();

        /// <summary>
        /// Re-reads the shared SqlSugarHelper.Db on each access instead of keeping a copy.
        /// </summary>
        private ITenant _db => SqlSugarHelper.Db;

        #region 基础方法
        /// <summary>
        /// Uses Redis as a read-through cache for configuration text, keyed "sys_config" plus the
        /// code.
        /// </summary>
        public string GetSysConfigContentByCode(string code)
        {
            var content = RedisHelper.Get("sys_config" + code);
            if (!string.IsNullOrEmpty(content))
            {
                // The cached value is stored as "content|explain", so only the part before the
                // first '|' is returned; a content of "a|b" stored as "a|b|x" would come back as
                // "a".
                return content.Split('|')[0];
            }
            else
            {
                var data = _sysconfigrepository.GetSingle(p => p.Code == code);
                // A missing configuration row raises an exception rather than returning an empty
                // value, so callers must treat an unconfigured code as an error.
                if (data == null) throw new Exception("数据表没有配置" + code);
                var content4 = data.SContent;
                var explain = data.Default1;

                // The explanation from Default1 is cached next to the content, and the next call
                // for this code is served from Redis without touching the table.
                RedisHelper.Set("sys_config" + code, content4 + "|" + explain);
                return content4;
            }
        }

        /// <summary>
        /// Reads the table directly and skips the Redis cache, so it sees changes that the cached
        /// GetSysConfigContentByCode may not yet reflect.
        /// </summary>
        public ptSysConfig GetSysConfigByCode(string code)
        {
            return _sysconfigrepository.GetSingle(p => p.Code == code);

        }

        public ptBaseMater GetBaseMaterByExpression(System.Linq.Expressions.Expression<Func<ptBaseMater, bool>> WhereExpression)
        {
            return _materrepository.GetSingle(WhereExpression);
        }

        public ptSysConfig GetSysConfigByExpression(System.Linq.Expressions.Expression<Func<ptSysConfig, bool>> WhereExpression)
        {
            return this._sysconfigrepository.GetSingle(WhereExpression);
        }

        #region wms推送sso反馈.
        public List<ptBillPushinfo> GetBillFeedbackList()
        {
            // Picks pushes that have not succeeded (PostResult other than 1) and have PostQty of 5
            // or less, then returns only the oldest one by AddTime, so each call retries a single
            // push.
            return _ptbillPushinfo.GetList(p => p.PostResult != 1 && p.PostQty <= 5).OrderBy(p => p.AddTime).Take(1).ToList();
        }
        /// <summary>
        /// Updates only the columns in updateModel.Columns on rows that match its WhereExpression.
        /// </summary>
        public bool UpdatePuchinfoModelColumns(UpdateModelColumns<ptBillPushinfo> updateModel)
        {
            //传入lamda表达式
            return _ptbillPushinfo.Update(updateModel.Columns, updateModel.WhereExpression);

        }
        #endregion

        /// <summary>
        /// Works the same way as the push update above, but for configuration rows; Redis entries
        /// written by GetSysConfigContentByCode are not touched here.
        /// </summary>
        public bool UpdateSysConfigModelColumns(UpdateModelColumns<ptSysConfig> updateModel)
        {
            //传入lamda表达式
            return _sysconfigrepository.Update(updateModel.Columns, updateModel.WhereExpression);
        }
        #endregion

        #region 基础数据同步
        /// <summary>
        /// 原材料信息同步
        /// </summary>
        /// <param name="ResData"></param>
        /// <returns></returns>
        public bool SyncMaterInfo(List<PTSyncMaterInfoResponseItem> ResData)
        {
            // Each item costs one existence check plus one update or insert, keyed by material
            // code.
            foreach (var item in ResData)
            {
                if (_materrepository.IsAny(p => p.Code == item.MatCode))
                { //如果有就更性冷却时间字段 1.是否配置冷却时间 2.冷却时间.          
                    // For an existing material only IsHold and HoldDuration change; name and other
                    // fields keep their stored values.
                    _materrepository.UpdateModelColumns(p => new ptBaseMater
                    {
                        IsHold = item.IsHold,
                        HoldDuration = item.HoldDuration
                    }, p => p.Code == item.MatCode);
                }
                else
                {
                    // Unknown codes are inserted whole, using the AutoMapper map from the response
                    // item.
                    var data = _mapper.Map<ptBaseMater>(item);
                    _materrepository.Insert(data);
                }


            }
            // Returns true whenever the loop completes; an exception in any repository call
            // propagates instead.
            return true;
        }
        #endregion

        #region 采购入库
        /// <summary>
        /// 采购入库 PTOU0000001 整包 PTOU0000005 散支
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public SRes PurchaseBillTrans(PurchaseBillTransReqest request)
        {
            var res = new SRes();
            if (string.IsNullOrEmpty(request.BillCode))
            {
                // ResCode carries the enum's numeric value through GetHashCode, and ResMsg carries
                // its description text.
                res.ResCode = ResponseStatusCodeEnum.PtPuchBillCodeNull.GetHashCode();
                res.ResMsg = $"单号{ResponseStatusCodeEnum.PtPuchBillCodeNull.GetDescription()}";
                return res;
            }
            // An empty item list is answered with the "bill complete" status before the warehouse
            // is looked up.
            if (!request.ListInfo.Any())
            {
                res.ResCode = ResponseStatusCodeEnum.PtPuchBillComplete.GetHashCode();
                res.ResMsg = ResponseStatusCodeEnum.PtPuchBillComplete.GetDescription();
                return res;
            }
            //判断仓库是否存在
            var warehouse = _baseWareHouserepository.GetSingle(p => p.Code == request.WareCode);
            if (warehouse == null)
            {
                res.ResCode = ResponseStatusCodeEnum.WareHouseNotExist.GetHashCode();
                res.ResMsg = ResponseStatusCodeEnum.WareHouseNotExist.GetDescription();
                return res;
            }
            //新增采购入库单
            var docdata = _docrepository.GetSingle(p => p.DocsNo == request.BillCode);
            if (docdata == null)
            {
                var doc = new ptBillDocsinfo
                {
                    DocsNo = request.BillCode,
                    WarehouseId = warehouse.Id,
                    ReqNo = request.ReqId,
                    Type = request.BillType,
                    //单据状态
                    StateNum = DocState.Opening.GetHashCode(),
                    IsStop = 0,
                    JsonContent = Newtonsoft.Json.JsonConvert.SerializeObject(request.ListInfo),
                    DownQty = request.ListInfo.Count,
                    AddWho = "wms",
                    EditWho = "wms"
                };
                //新增明细到初始库存表中
                var res2 = InsertBillInvinit(request, warehouse);
                // The document row is inserted only after the inventory rows have been written, so
                // a failure result stops the document from being created.
                if (res2.ResCode == ResponseStatusCodeEnum.Success.GetHashCode())
                {
                    _docrepository.Insert(doc);
                }
                else
                {
                    res.ResCode = ResponseStatusCodeEnum.ModelAddError.GetHashCode();
                    res.ResMsg = "明细存储失败";
                    return res;
                }
            }
            else
            {
                //更改消息json
                _docrepository.UpdateModelColumns(p => new ptBillDocsinfo
                {
                    JsonContent = Newtonsoft.Json.JsonConvert.SerializeObject(request.ListInfo),
                    EditTime = DateTime.Now
                }, p => p.DocsNo == request.BillCode);
            }
            return res;
        }

        /// <summary>
        /// 新增初始能力库存表
        /// </summary>
        /// <param name="request"></param>
        /// <param name="warehouse"></param>
        /// <returns></returns>
        private SRes InsertBillInvinit(PurchaseBillTransReqest request, ptBaseWarehouse warehouse)
        {
            var res = new SRes();
            List<ptBillInvinit> InitList = new List<ptBillInvinit>();
            // Builds one initial-inventory row per incoming item, each in the inbound direction
            // with normal stock state.
            foreach (var item in request.ListInfo)
            {
                // The RFID fills the container-group, box, RFID and cabinet barcodes, and the bill
                // code fills every document and row-number field.
                var obj = new ptBillInvinit
                {
                    WarehouseId = warehouse.Id,
                    ContGrpBarCode = item.RFID,
                    ContGrpId = GetId(),
                    BoxBarCode = item.RFID,
                    BoilerNo = item.BoilerNo,
                    PackNo = item.PackNo,
                    BatchNo = item.Batch,
                    CLBarCode = item.MatBarCode,
                    CaQty = item.Carbon,
                    ProductTime = item.ProductDate,
                    BrandNo = item.Brand,
                    ExecStd = item.ExecStandard,
                    LicenceCode = item.Licence,
                    TolWQty = item.Weight,
                    HoldDuration = item.HoldDuration,
                    Describe = item.Describe,
                    InvStateCode = InvState.Normal.ToString(),
                    InvBarCode = item.MatBarCode,
                    ExecStateCode = InvLockState.Commonly.ToString(),
                    InDocsNo = request.BillCode,
                    InDocsRowNo = request.BillCode,
                    MatId = _materrepository.GetSingle(p => p.Code == item.MatCode)?.Id ?? 0,
                    MatCode = item.MatCode,
                    RFIDBarCode = item.RFID,
                    HWTypeCode = "",
                    ExecDocsNo = request.BillCode,
                    ExecDocsRowNo = request.BillCode,
                    ExecDocsTypeCode = request.BillType,
                    //柜号
                    HWBarCode = item.RFID,
                    //棒卷号
                    RodBarCode = item.RodBar,
                    InvInOut = (int)InOut.In,
                    ExecWho = "",
                    MatName = "",
                    Size = 1,
                    SuppCode = request.SupCode,
                    SuppName = request.SupName

                };
                // The row is passed through the mapper before it is added, so the mapped copy is
                // what gets stored.
                InitList.Add(_mapper.Map<ptBillInvinit>(obj));
            }
            // All rows are written in one bulk insert after the loop.
            _ptbillInvinit.InsertRange(InitList);
            return res;
        }


        #endregion

        #region 采购单反馈.
        /// <summary>
        /// 采购单反馈
        /// </summary>
        /// <param name="reqDto"></param>
        /// <returns></returns>
        public SRes PurchaseBillTransFeedBack(PurchaseBillTransFeedBackRequest reqDto)
        {
            var res = new SRes();


            return res;
        }
        #endregion
    }
}
