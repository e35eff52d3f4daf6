/*
 * Serves configuration, material, machine and recipe (BOM) data to callers through SqlSugar
 * repositories, one of which is created new on every property access. Configuration text is read
 * first from Redis and then from the database, which refills the cache. The two sync methods work
 * as upserts keyed by a code: an existing row gets a few columns updated, and a missing row is
 * mapped with AutoMapper and inserted. WetFormulaInfo checks each feed line of a request against
 * existing BOM rows and material records, then inserts any BOM rows it does not already hold.
 * Other methods pass an expression or column update straight to a repository.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using WCS.Entity.fj;
using wms.dataservice.IDataSetvice;
using wms.dto;
using wms.dto.response;
using wms.sqlsugar.NoTenant;
using wms.sqlsugar.model;
using wms.sqlsugar.model.fj;
using wms.sqlsugar;
using wms.service.IService;
using AutoMapper;
using Microsoft.Extensions.Logging;
using wms.dto.PageUtil;
using SqlSugar;
using wms.util.Ext;
using static CSRedis.CSRedisClient;
using Newtonsoft.Json;
using wms.dto.request.fj;
using wms.dto.response.fj;
using System.Numerics;

namespace wms.service.Service
{
    public partial class FJService : IFJService
    {
        private readonly IMapper _mapper;
        private readonly ILogger<FJService> _logger;
        private readonly IFJDataService _IFJDataService;
        /// <summary>
        /// The mapper, logger and data service come in through the constructor; only the mapper is
        /// used in the methods shown here.
        /// </summary>
        public FJService(IMapper mapper, ILogger<FJService> logger, IFJDataService IFJDataService)
        {
            this._mapper = mapper;
            this._logger = logger;
            this._IFJDataService = IFJDataService;
        }

        /// <summary>
        /// Reads SqlSugarHelper.Db anew on each access rather than holding a copy.
        /// </summary>
        private ITenant _db => SqlSugarHelper.Db;

        //泛型定义与实现定义
        private Repository<fjSysConfig> _sysconfigrepository { get { return new Repository<fjSysConfig>(); } }
        /// <summary>
        /// Each of these getters builds a new Repository, so two reads of the same property give
        /// two separate instances.
        /// </summary>
        private Repository<BaseContinfo> _baseContinfo { get { return new Repository<BaseContinfo>(); } }
        private Repository<BillRingPalletizingInfo> _billRingPalletizingInfo { get { return new Repository<BillRingPalletizingInfo>(); } }

        /// <summary>
        /// WCS task tables go through RepositoryTask rather than Repository.
        /// </summary>
        private RepositoryTask<WCS_TaskInfo> _taskrepository { get { return new RepositoryTask<WCS.Entity.fj.WCS_TaskInfo>(); } }

        private Repository<BillInvnow> _billInvnowrepository { get { return new Repository<BillInvnow>(); } }

        private Repository<BillInvinit> _billInvinitrepository { get { return new Repository<BillInvinit>(); } }
        private Repository<BaseMatinfo> _basematerrepository { get { return new Repository<BaseMatinfo>(); } }
        private Repository<BillSpoolTrans> _billSpoolTransrepository
        {
            get
            {
                return new Repository<BillSpoolTrans>();
            }
        }

        private Repository<BillBominfo> _billBominfoRepository
        {
            get { return new Repository<BillBominfo>(); }
        }

        private Repository<BillBomsetgrp> _BillBomsetgrpRepository
        {
            get { return new Repository<BillBomsetgrp>(); }
        }

        private Repository<BillBomsetinfo> _billBomsetinfoRepository
        {
            get { return new Repository<BillBomsetinfo>(); }
        }

        private Repository<BillDocsinfo> _billdocrepository { get { return new Repository<BillDocsinfo>(); } }

        private RepositoryTask<WCS_TaskOld> _wcstaskoldrepository { get { return new RepositoryTask<WCS_TaskOld>(); } }

        private Repository<BillInvflow> _billInvflow { get { return new Repository<BillInvflow>(); } }

        private Repository<BillPushinfo> _billPushinforepository { get { return new Repository<BillPushinfo>(); } }
        private Repository<BaseWarecell> _basewarecellrepository { get { return new Repository<BaseWarecell>(); } }
        private Repository<BaseWarehouse> _basewarehouserepository { get { return new Repository<BaseWarehouse>(); } }
        private RepositoryTask<WCS_TaskDtl> _taskdetailrepository { get { return new RepositoryTask<WCS_TaskDtl>(); } }
        private Repository<BillMachinfo> _basemachinforepository { get { return new Repository<BillMachinfo>(); } }

        private Repository<BillBomsetgrp> _billBomsetgrpRepository { get { return new Repository<BillBomsetgrp>(); } }

        #region 系统配置
        /// <summary>
        /// Cache key is "sys_config" plus the code, and the cached value is SContent and Default1
        /// joined by '|'. Only the part before the first '|' is returned. For example, SContent "A"
        /// with Default1 "B" is stored as "A|B" and returns "A". A null or empty cached value falls
        /// through to the database.
        /// </summary>
        public string GetSysConfigContentByCode(string code)
        {
            var cacheValue = RedisHelper.Get("sys_config" + code);
            if (!string.IsNullOrEmpty(cacheValue))
                return cacheValue.Split('|')[0];

            var model = _sysconfigrepository.GetSingle(p => p.Code == code);
            // A missing row throws here, whereas GetSysConfigByCode returns null for the same
            // case.
            if (model == null)
                throw new Exception("数据表没有配置" + code);

            var remark = model.SContent;
            var jsonData = model.Default1;
            // Later calls for this code are served from Redis. UpdateSysConfigModelColumns does
            // not touch this key, so a value updated through it is still read from the old cache
            // entry.
            RedisHelper.Set("sys_config" + code, remark + "|" + jsonData);
            return remark;
        }
        /// <summary>
        /// Goes straight to the database with no cache read or write, and returns null when no row
        /// matches.
        /// </summary>
        public fjSysConfig GetSysConfigByCode(string code)
        {
            var model = _sysconfigrepository.GetSingle(p => p.Code == code);
            return model;
        }

        public fjSysConfig GetSysConfigByExpression(Expression<Func<fjSysConfig, bool>> WhereExpression)
        {
            var model = _sysconfigrepository.GetSingle(WhereExpression);
            return model;
        }

        public List<BillPushinfo> GetBillPushinfoList(Expression<Func<BillPushinfo, bool>> WhereExpression)
        {
            return _billPushinforepository.GetList(WhereExpression);
        }

        /// <summary>
        /// Applies the column-setting expression in updateModel to every row matched by its
        /// WhereExpression.
        /// </summary>
        public bool UpdateSysConfigModelColumns(UpdateModelColumns<fjSysConfig> updateModel)
        {
            return _sysconfigrepository.Update(updateModel.Columns, updateModel.WhereExpression);
        }
        #endregion


        #region 原材料信息
        public List<BaseMatinfo> GetBaseMatinfoList(Expression<Func<BaseMatinfo, bool>> WhereExpression)
        {
            return _basematerrepository.GetList(WhereExpression);
        }
        public bool UpdateMaterModelColumns(UpdateModelColumns<BaseMatinfo> updateModel)
        {
            return _basematerrepository.Update(updateModel.Columns, updateModel.WhereExpression);
        }

        public bool UpdateMaterModel(BaseMatinfo updateModel)
        {
            return _basematerrepository.Update(updateModel);
        }
        #endregion

        #region 接收单据信息
        public bool UpdateBillPushinfoModelColumns(UpdateModelColumns<BillPushinfo> updateModel)
        {
            return _billPushinforepository.Update(updateModel.Columns, updateModel.WhereExpression);
        }
        #endregion

        #region 原材料同步
        /// <summary>
        /// A null list throws at the foreach, and an empty list does nothing and returns true.
        /// Otherwise the method returns true whenever no exception is raised.
        /// </summary>
        public bool SyncMaterInfo(List<FJSyncMaterInfoResponseItem> ResData)
        {
            foreach (var item in ResData)
            {
                // Stamps the incoming item itself before it is used for either branch.
                item.UpdatedTime = DateTime.Now;
                if (_basematerrepository.IsAny(p => p.Code == item.MatCode))
                {
                    // An existing material only has IsHold, HoldDuration, Name, EditTime and
                    // Description refreshed. Other columns keep their stored values.
                    _basematerrepository.UpdateModelColumns(p => new BaseMatinfo() { IsHold = item.IsHold, HoldDuration = item.HoldDuration, Name = item.MatName, EditTime = DateTime.Now, Description = item.Describe }, p => p.Code == item.MatCode);
                }
                else
                {
                    // A new material is built entirely by the AutoMapper profile from the response
                    // item, then given its AddTime.
                    BaseMatinfo updateModel = _mapper.Map<BaseMatinfo>(item);
                    updateModel.AddTime = DateTime.Now;

                    _basematerrepository.Insert(updateModel);
                }
            }
            return true;
        }
        #endregion

        #region 层析柜同步
        /// <summary>
        /// Looks up the machine by MachineCode. A known machine only has Direction and EditTime
        /// updated, while an unknown one is inserted as a new row. The result is always a new
        /// default SRes.
        /// </summary>
        public SRes SyncMachineInfo(SyncMachineInfoRequest req)
        {
            if (_basemachinforepository.IsAny(p => p.MachNo == req.MachineCode))
            {
                _basemachinforepository.UpdateModelColumns(p => new BillMachinfo()
                {
                    Direction = req.VehicleDirection,
                    EditTime = DateTime.Now,
                }, p => p.MachNo == req.MachineCode);
            }
            else
            {
                // The mapped record is then overwritten below with empty strings and zeros for its
                // warehouse, group and bill fields, so an inserted machine starts with no
                // bindings.
                BillMachinfo machinfo = _mapper.Map<BillMachinfo>(req);
                machinfo.AddTime = DateTime.Now;
                machinfo.EditTime = DateTime.Now;
                machinfo.AddWho = "wms";
                machinfo.EditWho = "wms";

                machinfo.AddWho = "wms";
                machinfo.EditWho = "wms";

                machinfo.WarehouseCode = "";
                machinfo.WarehouseId = 0;
                machinfo.WarehouseSort = 0;
                machinfo.Direction = req.VehicleDirection;
                machinfo.WareAreaId = 0;
                machinfo.IsStop = 0;
                machinfo.GrpCode = "";
                machinfo.Station = "";
                machinfo.BillCode = "";
                machinfo.WorkOrder = "";
                machinfo.SetGrpCode = "";
                machinfo.ProBillCode = "";
                machinfo.ProWorkOrder = "";
                machinfo.ProSetGrpCode = "";
                machinfo.WareDirect = "";
                _basemachinforepository.Insert(machinfo);
            }
            return new SRes();
        }
        #endregion

        #region 湿胶投料配方信息
        /// <summary>
        /// Feed lines are handled one at a time, and any rejection returns at once. BOM rows
        /// inserted for earlier lines in the same request are not undone here.
        /// </summary>
        public SRes WetFormulaInfo(WetFormulaInfoRequest reqDto)
        {
            var result = new SRes();

            foreach (var item in reqDto.FeedList)
            {
                // Collects the distinct ProCode values already stored for this input material,
                // where ProCode is the group key built further down.
                var bomlist = _billBominfoRepository.GetList(p => p.MatCode == item.InMaterialCode).Select(p => p.ProCode).Distinct();

                // More than one distinct ProCode means the material already belongs to two groups,
                // so the whole request is refused.
                if (bomlist.Any() && bomlist.Count() > 1)
                {
                    result.ResCode = ((int)ResponseStatusCodeEnum.BusinessError);
                    result.ResMsg = item.InMaterialCode + "不允许率属于两个投料大类编码，接收失败";
                    return result;
                }

                //该投料大类编码下已有相同的投入料和出料编码时不再新增
                if (_billBominfoRepository.IsAny(p => p.Code == reqDto.FeedCode && p.ProMatCode == item.OutMaterialCode && p.MatCode == item.InMaterialCode))
                {
                }
                else
                {
                    //投入料类型，出料物料编码是分组的话，取出气相混合物料表里面的投入料编码
                    string ProCode = string.Join('|', reqDto.FeedList.Where(p => p.OutMaterialCode == item.OutMaterialCode).Select(p => p.InMaterialCode).OrderBy(p => p).ToList());

                    // An input material with no BaseMatinfo row rejects the request, because its
                    // Id is required for MatId.
                    var matinfo = _basematerrepository.GetSingle(p => p.Code == item.InMaterialCode);
                    if (matinfo == null)
                    {
                        result.ResCode = (int)(ResponseStatusCodeEnum.BusinessError);
                        result.ResMsg = "投入料" + EnumExt.GetDescription(ResponseStatusCodeEnum.MatCode_NoExist);
                        return result;
                    }

                    // ProCode joins the sorted input codes of every line in this request that
                    // shares the current output code. With lines (M2→P), (M1→P) and (M3→Q), both P
                    // rows get "M1|M2" and the Q row gets "M3". Duplicate input codes are not
                    // removed.
                    BillBominfo model = new BillBominfo()
                    {
                        ProCode = ProCode,
                        Code = reqDto.FeedCode,//投料大类编码
                        Name = reqDto.FeedName,//投料大类名称
                        MatCode = item.InMaterialCode,//投入料编码
                        MatId = matinfo.Id,//投入料Id
                        IsStop = 0,
                        HWCountQty = item.Count,//投料配比
                        ProMatCode = item.OutMaterialCode,//出料编码
                        AddTime = DateTime.Now,
                        AddWho = "wms",
                        EditTime = DateTime.Now,
                        EditWho = "wms",
                        Memo = reqDto.Remark,
                    };

                    _billBominfoRepository.Insert(model);
                }
            }
            // Success is a default SRes with no status or message set here.
            return result;
        }
        #endregion
    }
}
