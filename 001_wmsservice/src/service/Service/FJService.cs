/*
 * Handles warehouse requests for a production area. It registers curtain production orders and
 * links machines to them, checks that a work order has stack data before it starts, binds an empty
 * pallet as inventory, and reports a spool's latest flow direction. Each method builds an SRes,
 * runs its checks in order, and returns early at the first failing check with ResCode and ResMsg
 * set. Otherwise it returns the result without further changes. Repositories read and write the
 * document, machine, inventory and master-data tables. The shared _db transaction is opened only
 * around the two inventory inserts in ManualBuildEmptyStock.
 */
using AutoMapper;
using Microsoft.Extensions.Logging;
using SqlSugar;
using System;
using System.Collections.Generic;
using System.Linq;
using WCS.Entity.fj;
using wms.dataservice.Model;
using wms.dto;
using wms.dto.request;
using wms.dto.request.fj;
using wms.dto.response;
using wms.dto.response.fj;
using wms.service.IService;
using wms.sqlsugar;
using wms.sqlsugar.model.fj;
using wms.util.Check;
using wms.util.Ext;
using wms.util.ToolHelper;

namespace wms.service.Service
{
    public class FJService : IFJService
    {
        /// <summary>
        /// Copies a new inventory record into an inventory flow record, so both rows carry the same
        /// field values.
        /// </summary>
        private readonly IMapper _mapper;
        /// <summary>
        /// Transaction handle for the repositories; it is begun, committed or rolled back only in
        /// ManualBuildEmptyStock.
        /// </summary>
        private ITenant _db { get; }
        private Repository<BaseContinfo> _baseContinfo { get; }
        private Repository<BillInvnow> _billInvnowrepository { get; }
        private Repository<BaseMatinfo> _basematerrepository { get; }
        private Repository<BillSpoolTrans> _billSpoolTransrepository { get; }
        private Repository<BillBominfo> _billBominfoRepository { get; }
        private Repository<BillDocsinfo> _billdocrepository { get; }
        /// <summary>
        /// WCS task history stored in split tables, queried through SplitTable rather than a plain
        /// lookup.
        /// </summary>
        private RepositoryTask<WCS_TaskOld> _wcstaskoldrepository { get; }
        private Repository<BillInvflow> _billInvflow { get; }
        /// <summary>
        /// Machine rows, keyed by MachNo. The production order writes either their Pro-prefixed
        /// columns or their plain bill columns, depending on the bill state.
        /// </summary>
        private Repository<BillMachinfo> _basemachinforepository { get; }
        /// <summary>
        /// Stack configurations, matched by product material code and BOM category code.
        /// </summary>
        private Repository<BillBomsetgrp> _billBomsetgrpRepository { get; }
        /// <summary>
        /// [Terrace]生卷机订单生产
        /// </summary>
        /// <param name="reqDto"></param>
        /// <returns></returns>
        public SRes CurtainProductionOrder(CurtainProductionOrderRequest reqDto)
        {
            var res = new SRes();
            // The material must exist before any document or machine row is written.
            var material = _basematerrepository.GetSingle(p => p.Code == reqDto.MatCode);
            if (material == null)
            {
                res.ResCode = ResponseStatusCodeEnum.NoExistsMatType.GetHashCode();
                res.ResMsg = reqDto.MatCode + "不存在该物料基础信息，请先同步基础信息";
                return res;
            }
            // The feed record is matched on both FeedCode and MatCode, and its ProCode is the
            // category used to find the stack configuration.
            var bominfo = _billBominfoRepository.GetFirst(p => p.Code == reqDto.FeedCode && p.ProMatCode == reqDto.MatCode);
            if (bominfo == null)
            {
                res.ResCode = ResponseStatusCodeEnum.NoExistsBomParameterConfiguration.GetHashCode();
                res.ResMsg = $"投料信息不存在请先同步投料信息，投料编码{reqDto.FeedCode},产出物{reqDto.MatCode}";
                return res;
            }
            // ProMaterCode is matched with Contains, so one configuration whose field holds
            // several product codes can serve each of them.
            var stack = _billBomsetgrpRepository.GetModelByExpression(p => p.ProMaterCode.Contains(reqDto.MatCode) && p.BomCode == bominfo.ProCode);
            if (stack == null)
            {
                res.ResCode = ResponseStatusCodeEnum.NoExistsBomParameterConfiguration.GetHashCode();
                res.ResMsg = $"{reqDto.BillCode}该单据配方没有垛型信息，请先配置垛型，bom编码{reqDto.FeedCode},bom大类编码{bominfo.ProCode}，产出物料{reqDto.MatCode}";
                return res;
            }
            // Bill states arrive as text holding the enum's numeric value, so each enum is turned
            // into its number and then into a string before comparing.
            if (reqDto.BillState == CurtainBillState.New.GetHashCode().ToString()||
                reqDto.BillState == CurtainBillState.Processing.GetHashCode().ToString()||
                reqDto.BillState == CurtainBillState.FedCompleted.GetHashCode().ToString())
            {
                // A document is created only when none exists for BillCode. Repeated calls for the
                // same bill reuse it and only refresh the machines.
                var docinfo = _billdocrepository.GetSingle(p => p.DocsNo == reqDto.BillCode);
                if (docinfo == null)
                {
                    docinfo = new BillDocsinfo();
                    docinfo.WarehouseId = 0;
                    docinfo.ReqNo = reqDto.BillCode;
                    docinfo.DocsNo = reqDto.BillCode;
                    docinfo.TypeNum = DocType.ProductionOrder.GetHashCode();
                    // A document created in this branch starts as UnStarted, while the Complete
                    // branch creates it as Begin.
                    docinfo.StateNum = DocState.UnStarted.GetHashCode();
                    docinfo.JsonContent = Newtonsoft.Json.JsonConvert.SerializeObject(reqDto);
                    docinfo.DownQty = 1;
                    docinfo.IsStop = 0;
                    docinfo.BomCode = reqDto.FeedCode;
                    docinfo.ProMaterCode = reqDto.MatCode;
                    docinfo.SetGrpCode = stack.Code;
                    docinfo.WorkOrder = reqDto.WorkOrder;
                    docinfo.SkuCode = reqDto.SkuCode;
                    docinfo.PackRule = reqDto.PackRule;
                    bool del= _billdocrepository.Insert(docinfo);
                    if (!del)
                    {
                        res.ResCode = ResponseStatusCodeEnum.InsertDBFalis.GetHashCode();
                        res.ResMsg =EnumExt.GetDescription(ResponseStatusCodeEnum.InsertDBFalis);
                        return res;
                    }
                }
                // Writes the pending Pro-prefixed bill, work order and stack columns on every
                // machine whose MachNo is in WbList. With an empty WbList no row changes.
                _basemachinforepository.UpdateModelColumns(p => new BillMachinfo()
                {
                    ProBillCode= reqDto.BillCode,
                    ProWorkOrder= reqDto.WorkOrder,
                    ProSetGrpCode= stack.Code,
                    EditTime=DateTime.Now,
                }, p =>  reqDto.WbList.Contains(p.MachNo));
            }
            // This is a separate if, not part of the chain above. The Paused/Closed else-if hangs
            // off this test.
            if (reqDto.BillState == CurtainBillState.Complete.GetHashCode().ToString())
            {
                var docinfo = _billdocrepository.GetSingle(p => p.DocsNo == reqDto.BillCode);
                if (docinfo == null)
                {
                    docinfo = new BillDocsinfo();
                    docinfo.WarehouseId = 0;
                    docinfo.ReqNo = reqDto.BillCode;
                    docinfo.DocsNo = reqDto.BillCode;
                    docinfo.TypeNum = DocType.ProductionOrder.GetHashCode();
                    docinfo.StateNum = DocState.Begin.GetHashCode();
                    docinfo.JsonContent = Newtonsoft.Json.JsonConvert.SerializeObject(reqDto);
                    docinfo.DownQty = 1;
                    docinfo.IsStop = 0;
                    docinfo.BomCode = reqDto.FeedCode;
                    docinfo.ProMaterCode = reqDto.MatCode;
                    docinfo.SetGrpCode = stack.Code;
                    docinfo.WorkOrder = reqDto.WorkOrder;
                    docinfo.SkuCode = reqDto.SkuCode;
                    docinfo.PackRule = reqDto.PackRule;
                    bool del = _billdocrepository.Insert(docinfo);
                    if (!del)
                    {
                        res.ResCode = ResponseStatusCodeEnum.InsertDBFalis.GetHashCode();
                        res.ResMsg = EnumExt.GetDescription(ResponseStatusCodeEnum.InsertDBFalis);
                        return res;
                    }
                }
                // The state is set to Begin whether the document was just inserted or already
                // existed in an earlier state.
                int stateNum = DocState.Begin.GetHashCode();
                _billdocrepository.UpdateModelColumns(p => new BillDocsinfo() { StateNum = stateNum },p=>p.DocsNo== reqDto.BillCode);
                // Writes the plain BillCode, WorkOrder and SetGrpCode columns, while the earlier
                // branch fills the Pro-prefixed ones.
                _basemachinforepository.UpdateModelColumns(p => new BillMachinfo()
                {
                    BillCode = reqDto.BillCode,
                    WorkOrder = reqDto.WorkOrder,
                    SetGrpCode = stack.Code,
                    EditTime = DateTime.Now,
                }, p => reqDto.WbList.Contains(p.MachNo));
            }
            else if (reqDto.BillState == CurtainBillState.Paused.GetHashCode().ToString() ||
                  reqDto.BillState == CurtainBillState.Closed.GetHashCode().ToString())
            {
                // Paused and Closed both map to Stop, and machines are left untouched. If no
                // document has this BillCode, the update matches no row and the call still returns
                // normally.
                int stateNum = DocState.Stop.GetHashCode();
                _billdocrepository.UpdateModelColumns(p => new BillDocsinfo() { StateNum = stateNum }, p => p.DocsNo == reqDto.BillCode);
            }
            // A state that matches no branch passes every check, writes nothing and returns res
            // unchanged.
            return res;
        }
        /// <summary>
        /// 帘线工序工单开始前校验
        /// </summary>
        /// <param name="reqDto"></param>
        /// <returns></returns>
        public SRes CurtainOrderStartCheck(CurtainOrderStartCheckRequest reqDto)
        {
            SRes res = new SRes();
            // Documents are found by WorkOrder rather than DocsNo, so several documents can match.
            // Every one of them must have a stack code.
            List<BillDocsinfo> docinfo = _billdocrepository.GetList(p => p.WorkOrder == reqDto.BillCode);
            if (docinfo == null|| !docinfo.Any())
            {
                // Both failures set ResCode to 0 and differ only in the message text.
                res.ResCode = 0;
                res.ResMsg = reqDto.BillCode + "工单不存在";
                return res;
            }
            if (docinfo.Any(p=>string.IsNullOrEmpty(p.SetGrpCode)))
            {
                res.ResCode = 0;
                res.ResMsg = reqDto.BillCode+ "帘线工序工单没有配置垛型信息,请先配置垛型";
                return res;
            }
            return res;
        }
        /// <summary>
        /// [Terrace]手动绑定空托库存
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public SRes ManualBuildEmptyStock(ManualBuildEmptyStockRequest request)
        {
            SRes res = new SRes();
            #region 参数校验
            // The empty check runs before the Substring calls below, which need characters to
            // read.
            if (string.IsNullOrEmpty(request.ContGrpBarCode))
            {
                res.ResCode = ResponseStatusCodeEnum.BarCodeIsEmpty.GetHashCode();
                res.ResMsg = EnumExt.GetDescription(ResponseStatusCodeEnum.BarCodeIsEmpty);
                return res;
            }
            #endregion
            // The first three characters of the barcode are taken as the pallet type's material
            // code. For example, barcode "ABC123" looks up code "ABC".
            var material = _basematerrepository.GetSingle(p =>request.ContGrpBarCode.Substring(0, 3) == p.Code );
            if (material == null)
            {
                res.ResCode = ResponseStatusCodeEnum.NoExistsMatType.GetHashCode();
                res.ResMsg = request.ContGrpBarCode.Substring(0, 3) + "托盘类型不存在";
                return res;
            }
            // Any task for this barcode with a status below 99 blocks binding. Take(2) limits the
            // query to two of the split tables.
            var wcsTasrOld =  _wcstaskoldrepository.AsQueryable()
                .Where(p => p.BarCode == request.ContGrpBarCode && (int)p.Status < 99).SplitTable(p => p.Take(2)).ToList();
            if (wcsTasrOld.Any())
            {
                res.ResCode = ResponseStatusCodeEnum.SpoolStockExist.GetHashCode();
                res.ResMsg = request.ContGrpBarCode + ResponseStatusCodeEnum.SpoolStockExist.GetDescription() + "不允许绑定";
                return res;
            }
            // An existing inventory row always blocks binding. Locked stock, already-bound empty
            // stock and any other state each get their own code, so only a barcode with no
            // inventory continues.
            var invnow = _billInvnowrepository.GetSingle(p => p.ContGrpBarCode == request.ContGrpBarCode);
            if (invnow != null && invnow?.InvStateCode == InvState.Lock.ToString())
            {        
                res.ResCode = ResponseStatusCodeEnum.InventoryBoundExist.GetHashCode();
                res.ResMsg = request.ContGrpBarCode + ResponseStatusCodeEnum.InventoryBoundExist.GetDescription();
                return res;
            }
            else if (invnow != null && invnow?.InvStateCode == InvState.Empty.ToString())
            {
                res.ResCode = ResponseStatusCodeEnum.SpoolStockBoundExist.GetHashCode();
                res.ResMsg = request.ContGrpBarCode + ResponseStatusCodeEnum.SpoolStockBoundExist.GetDescription();
                return res;
            }else if (invnow != null)
            {
                res.ResCode = ResponseStatusCodeEnum.StockTransBindNotAllowed.GetHashCode();
                res.ResMsg = request.ContGrpBarCode + "存在库存信息，请先处理遗留的库存信息";
                return res;
            }
            // The container master record is created when missing. This insert happens outside the
            // transaction, so it stays even if the inventory inserts below fail.
            var contiinfo = _baseContinfo.GetSingle(p => p.ContBarCode == request.ContGrpBarCode);
            if (contiinfo == null)
            {
                BaseContinfo model = new BaseContinfo()
                {
                    ContBarCode= request.ContGrpBarCode,
                    Name= material.Name,
                    IsStop=0,
                    WarehouseId=0,
                    TypeCode="1",
                    PrintQty=1
                };
                model.AddWho = "wms";
                model.EditWho = "wms";
                _baseContinfo.Insert(model);
            }
            try
            {
                // The new inventory row is an empty-pallet record in Normal execution state. Its
                // RFID and HW barcodes equal the pallet barcode, and LengthQty comes from the
                // request Count.
                BillInvnow info = new BillInvnow()
                {
                    WarehouseId = 0,
                    ContGrpBarCode = request.ContGrpBarCode,
                    ContGrpId = IdFactory.NewId(),
                    BoxBarCode = "",
                    InvStateCode = InvState.Empty.ToString(),
                    ExecStateCode = InvLockState.Normal.ToString(),
                    MatId = material.Id,
                    MatCode = material.Code,
                    MatName = material.Name,
                    RFIDBarCode = request.ContGrpBarCode,
                    HWBarCode = request.ContGrpBarCode,
                    HWTypeCode = "",
                    InvInOut = FJInvInOutType.In,
                    Size = 2,
                    ContGrpType = FJContGrpType.NoTray,
                    LengthQty = request.Count
                };
                // The inventory row and its flow row are committed together. An exception from
                // either insert rolls both back and returns InsertDBFalis.
                _db.BeginTran();
                _billInvnowrepository.Insert(info);
                // The flow row is mapped from the same object just inserted, so it records the
                // inventory state at binding time.
                _billInvflow.Insert(_mapper.Map<BillInvflow>(info));
                _db.CommitTran();
            }
            catch (Exception)
            {
                _db.RollbackTran();
                res.ResCode = ResponseStatusCodeEnum.InsertDBFalis.GetHashCode();
                res.ResMsg = request.ContGrpBarCode + EnumExt.GetDescription(ResponseStatusCodeEnum.InsertDBFalis);
                return res;
            }
            return res;
        }
        /// <summary>
        /// [Terrace]分配工字轮间的层流线线方向
        /// </summary>
        /// <param name="reqDto"></param>
        /// <returns></returns>
        public SRes<string> AllocatedSpoolFlow(AllocatedSpoolFlowRequest reqDto)
        {
            // Loads every transfer record for the spool and keeps the most recently added one in
            // memory. Its Direct value becomes the response data.
            var data = _billSpoolTransrepository.GetList(p => p.ConBarCode == reqDto.SpoolBarCode).OrderByDescending(x => x.AddTime).FirstOrDefault();
            SRes<string> res;
            if (data != null)
            {
                res = new SRes<string>
                {
                    ResMsg = "成功",
                    ResData = data.Direct,
                    ResCode = ResponseStatusCodeEnum.Success.GetHashCode()
                };
            }
            else
            {
                // When the spool has no records, ResData is an empty string and the code is
                // NoInexistentData, not Success.
                res = new SRes<string>
                {
                    ResMsg = reqDto.SpoolBarCode+"没有工字轮信息",
                    ResData = "",
                    ResCode = ResponseStatusCodeEnum.NoInexistentData.GetHashCode()
                };
            }
            return res;
        }
        /// <summary>
        /// [Terrace]手工建立出入库任务
        /// </summary>
        /// <param name="reqDto"></param>
        public SRes ManualBuildStockTrans(ManualBuildStockTransRequest reqDto)
        {
            SRes res = new SRes();
            return res;
        }
    }
}
