/*
 * Registers AutoMapper type maps between request and response DTOs, SqlSugar persistence models
 * and WCS task entities for the hj, fj and pt model groups. The constructor only declares maps;
 * callers later convert objects through an IMapper built from this profile. Most maps rely on
 * AutoMapper's convention of copying properties whose names match. ForMember calls cover the
 * properties whose names differ between source and destination, and a few fill in constants or
 * timestamps. Maps from a type to itself let callers produce a separate copy of an object through
 * the mapper.
 */
using System;
using AutoMapper;
using WCS.Entity;
using WCS.Entity.fj;
using wms.dto.request;
using wms.dto.request.fj;
using wms.dto.request.fj.dto;
using wms.dto.request.hj;
using wms.dto.request.hj.dto;
using wms.dto.request.hj.dto.ReportResponse;
using wms.dto.request.pt;
using wms.dto.request.share;
using wms.dto.response;
using wms.dto.response.fj;
using wms.dto.response.hj;
using wms.dto.response.pt.dto;
using wms.sqlsugar.model.fj;
using wms.sqlsugar.model.hj;
using wms.sqlsugar.model.pt;

namespace wms.service.mapper
{
    /// <summary>
    /// Derives from Profile so that AutoMapper picks these maps up when the profile is added to a
    /// mapper configuration.
    /// </summary>
    public class WmsPrifile : Profile
    {
        /// <summary>
        /// Every CreateMap call here only records a rule; no mapping runs until a caller asks the
        /// mapper to convert an object.
        /// </summary>
        public WmsPrifile()
        {
            #region 暂存区物料同步

            // The material code and name arrive as MatCode and MatName, so they are routed by hand
            // onto Code and Name; any other same-named properties are copied by convention.
            CreateMap<HJSyncMaterInfoResponseItem, hjBaseMater>()
                .ForMember(dest => dest.Code, opt => opt.MapFrom(src => src.MatCode))
                .ForMember(dest => dest.Name, opt => opt.MapFrom(src => src.MatName))
                .ForMember(dest => dest.HeadTypeCode, opt => opt.MapFrom(src => src.HeadTypeCode));

            #endregion

            #region 暂存区初始化库存

            // Convention only: the feedback item receives just the properties whose names match
            // hjBillFeedbackPush.
            CreateMap<hjBillFeedbackPush, CopperLineStockInFeedBackItem>();
            #endregion

            #region 合金吊运料框作业

            // The same push record also feeds the wet-line return feedback and both special-pick
            // feedback shapes, each by name matching.
            CreateMap<hjBillFeedbackPush, WetLineBackInFeedBackRequestItem>();
            CreateMap<hjBillFeedbackPush, SpecialPickMaterFeedBackRequest>();
            CreateMap<hjBillFeedbackPush, SpecialPickMaterFeedBackRequestItem>();

            #endregion

            #region 移库单反作业
            // The push record stores barcodes and locations under different names; EndLoc is
            // filled from the Memo column, so whatever is written to Memo becomes the move's
            // target location.
            CreateMap<wms.sqlsugar.model.hj.BillPushinfo, MoveStockFeedBackRequestItem>()
                .ForMember(dest => dest.MatBarCode, opt => opt.MapFrom(src => src.CLBarCode))
                .ForMember(dest => dest.RFID, opt => opt.MapFrom(src => src.RFIDBarCode))
                .ForMember(dest => dest.StartLoc, opt => opt.MapFrom(src => src.WareCellCode))
                .ForMember(dest => dest.EndLoc, opt => opt.MapFrom(src => src.Memo))
                .ForMember(dest => dest.WareCode, opt => opt.MapFrom(src => src.WarehouseCode));
            #endregion

            #region 期初库存

            // The hj models are written fully qualified because both the hj and fj model
            // namespaces are imported and declare classes with the same names, so a bare
            // BillInvnow would not compile.
            CreateMap<wms.sqlsugar.model.hj.BillInvinit, wms.sqlsugar.model.hj.BillInvnow>();


            #endregion

            #region 即时库存

            // Together with the next map, a stock row and a flow row can be converted in either
            // direction.
            CreateMap<wms.sqlsugar.model.hj.BillInvnow, wms.sqlsugar.model.hj.BillInvflow>();
            #endregion

            #region 库存流水

            // Reverse of the previous map, rebuilding a current-stock row from a flow record.
            CreateMap<wms.sqlsugar.model.hj.BillInvflow, wms.sqlsugar.model.hj.BillInvnow>();
            #endregion

            #region WCSTask

            // Copies an hj task into its archived form by matching property names.
            CreateMap<WCS.Entity.hj.WCS_TaskInfo, WCS.Entity.hj.WCS_TaskOld>();


            #endregion

            #region 合金铜线入库

            // Two different inbound requests map onto the same HjMaterialStockInRequest, so a
            // single stock-in routine can accept either one.
            CreateMap<CopperLineRequest, HjMaterialStockInRequest>();
            CreateMap<WetLineBackInApplyRequest, HjMaterialStockInRequest>();

            #endregion



            #region 任务创建、删除、执行

            // Job entity to its DTO, by convention.
            CreateMap<SysJob, SysJobDto>();

            #endregion
            // Empty-pallet stock request to its internal DTO, by convention.
            CreateMap<FJBuildEmptyPalletsStockRequest, FJBuildEmptyPalletsStockDto>();


            #region 响应转换
            // Carries the shared SRes fields over to the copper-line response by matching names.
            CreateMap<SRes, CopperLineResponse>();
            #endregion



            #region 期初库存

            // fj counterpart of the hj opening-stock map, fully qualified for the same reason of
            // clashing class names.
            CreateMap<wms.sqlsugar.model.fj.BillInvinit, wms.sqlsugar.model.fj.BillInvnow>();

            #endregion

            #region 即时库存

            // fj current stock to a flow record.
            CreateMap<wms.sqlsugar.model.fj.BillInvnow, wms.sqlsugar.model.fj.BillInvflow>();

            #endregion

            #region 库存流水

            CreateMap<wms.sqlsugar.model.fj.BillInvflow, wms.sqlsugar.model.fj.BillInvnow>();

            #endregion

            #region WCSTask

            // fj task archiving, parallel to the hj WCS task map.
            CreateMap<WCS.Entity.fj.WCS_TaskInfo, WCS.Entity.fj.WCS_TaskOld>();

            #endregion

            CreateMap<wms.sqlsugar.model.fj.BillInvflow, wms.sqlsugar.model.fj.BillInvnow>();

            #region 入库接口

            //// 入库接口
            CreateMap<wms.sqlsugar.model.hj.BillPushinfo, ListInfo>()
                .ForMember(p => p.RFID, opt => opt.MapFrom(src => src.RFIDBarCode))
                .ForMember(p => p.MatCode, opt => opt.MapFrom(src => src.MatCode))
                .ForMember(p => p.MatBarCode, opt => opt.MapFrom(src => src.CLBarCode))
                .ForMember(p => p.TolWeight, opt => opt.MapFrom(src => src.TolWQty))
                .ForMember(p => p.NetWeight, opt => opt.MapFrom(src => src.NetWQty))
                .ForMember(p => p.TareWeight, opt => opt.MapFrom(src => src.TareWQty))
                .ForMember(p => p.LocCode, opt => opt.MapFrom(src => src.WareCellCode))
                .ForMember(p => p.WareCode, opt => opt.MapFrom(src => src.WarehouseCode))
                .ForMember(p => p.WareName, opt => opt.MapFrom(src => src.WarehouseCode));


            #endregion

            #region 合金铜线湿绕产线退库
            //// 合金铜线湿绕产线退库
            CreateMap<wms.sqlsugar.model.hj.BillPushinfo, WetLineBackInFeedBackRequestItem>()
                .ForMember(p => p.RFID, opt => opt.MapFrom(src => src.RFIDBarCode))
                .ForMember(p => p.MatBarCode, opt => opt.MapFrom(src => src.CLBarCode))
                .ForMember(p => p.MatCode, opt => opt.MapFrom(src => src.MatCode))
                .ForMember(p => p.Weight, opt => opt.MapFrom(src => src.NetWQty))
                .ForMember(p => p.LocCode, opt => opt.MapFrom(src => src.WareCellCode))
                .ForMember(p => p.WareCode, opt => opt.MapFrom(src => src.WarehouseCode))
                .ForMember(p => p.WareName, opt => opt.MapFrom(src => "合金库"));


            #endregion



            #region 任务创建

            // Job creation request to its stored entity.
            CreateMap<AddJobRequest, SysJob>();

            // This map and the next convert relation rows in both directions between the DTO and
            // the entity.
            CreateMap<JobApiRelation, SysJobApiRelation>();

            CreateMap<SysJobApiRelation, JobApiRelation>();

            // Same-type map used to clone a tunnel status object.
            CreateMap<TunnelStatusEntity, TunnelStatusEntity>();

            #endregion



            #region 合金物料同步
            

            // Convention-only copy from the hj request item to its response item.
            CreateMap<HJSyncMaterInfoListRequestItem, HJSyncMaterInfoResponseItem>();

            // fj request item to its response item; the map further down takes that response item
            // into the fj model.
            CreateMap<FJSyncMaterInfoListRequestItem, FJSyncMaterInfoResponseItem>();

            // Loads fj request items into the hj material model purely by matching names, with no
            // explicit members.
            CreateMap<FJSyncMaterInfoListRequestItem, wms.sqlsugar.model.hj.BaseMatinfo>();
            // AddTime comes from DateTime.Now inside MapFrom, so it is read at the moment each
            // object is mapped, not when the profile is built. ShortDesc and Description both
            // receive the same Describe text.
            CreateMap<HJSyncMaterInfoListRequestItem, wms.sqlsugar.model.hj.BaseMatinfo>()
                                .ForMember(p => p.Code, opt => opt.MapFrom(src => src.MatCode))
                                .ForMember(p => p.Name, opt => opt.MapFrom(src => src.MatName))
                                .ForMember(p => p.ShortDesc, opt => opt.MapFrom(src => src.Describe))
                                .ForMember(p => p.Leafcode, opt => opt.MapFrom(src => src.LeafTypeCode))
                                .ForMember(p => p.LeafName, opt => opt.MapFrom(src => src.LeafTypeCode))
                                .ForMember(p => p.HeadCode, opt => opt.MapFrom(src => src.HeadTypeCode))
                                .ForMember(p => p.Description, opt => opt.MapFrom(src => src.Describe))
                                .ForMember(p => p.AddTime, opt => opt.MapFrom(src => DateTime.Now))
                                .ForMember(p => p.IsHold, opt => opt.MapFrom(src => src.IsHold))
                                .ForMember(p => p.HoldDuration, opt => opt.MapFrom(src => src.HoldDuration))
                                .ForMember(p => p.WeightUnit, opt => opt.MapFrom(src => src.WeightUnit));
            #endregion


            #region 物料托盘WCSTask相关操作


            // Same-type map, used to copy a material update entity.
            CreateMap<UpdateMaterEntity, UpdateMaterEntity>();

            #endregion

            #region 新增物料任务相关

            // This pair converts between the stored task and its response DTO in both directions.
            CreateMap<hjBillTask, TaskRsponse>();

            CreateMap<TaskRsponse, hjBillTask>();

            // This pair moves tasks between the live table and the history table in both
            // directions.
            CreateMap<hjBillTaskHistory, hjBillTask>();

            CreateMap<hjBillTask, hjBillTaskHistory>();

            #endregion

            #region 推送写DocumentsResponse转换model

            // Converts a received document response into the hj document entity by matching names.
            CreateMap<wms.dto.request.hj.dto.DocumentsResponse, hjBillDocument>();

            #endregion

            #region 报表查询
            // Same-type maps for report rows, export rows and material info, so each can be copied
            // without touching the original.
            CreateMap<RealTimeInventoryReportResponse, RealTimeInventoryReportResponse>();

            CreateMap<ExportModel, ExportModel>();

            CreateMap<MaterInfo, MaterInfo>();

            #endregion

            #region 磷铜物料相关

            // The pt task and its response DTO map in both directions.
            CreateMap<ptWCS_TaskInfo, PtTaskRsponse>();
            CreateMap<PtTaskRsponse, ptWCS_TaskInfo>();

            // Same-type map used to clone a pt task.
            CreateMap<ptWCS_TaskInfo, ptWCS_TaskInfo>();


            // Restores an archived pt task to the live shape; the following map archives one.
            CreateMap<ptWCS_TaskOld, ptWCS_TaskInfo>();

            CreateMap<ptWCS_TaskInfo, ptWCS_TaskOld>();


            // All four directions among opening, current and flow stock rows are registered for
            // pt.
            CreateMap<ptBillInvinit, ptBillInvnow>();
            CreateMap<ptBillInvnow, ptBillInvinit>();
            CreateMap<ptBillInvnow, ptBillInvFlow>();
            CreateMap<ptBillInvFlow, ptBillInvnow>();


            // Every field is listed explicitly because the request uses a Mat or Type prefix
            // throughout. AddTime and EditTime each call DateTime.Now when the object is mapped,
            // in two separate reads, so the two values can differ by a few ticks.
            CreateMap<PtSyncMaterInfoListRequest, ptBaseMater>()
                .ForMember(p => p.Code, opt => opt.MapFrom(src => src.MatCode))
                .ForMember(p => p.Name, opt => opt.MapFrom(src => src.MatName))
                .ForMember(p => p.ShortDesc, opt => opt.MapFrom(src => src.MatShortDesc))
                .ForMember(p => p.FullDesc, opt => opt.MapFrom(src => src.MatFullDesc))
                .ForMember(p => p.ExtDesc, opt => opt.MapFrom(src => src.MatExtDesc))
                .ForMember(p => p.Enname, opt => opt.MapFrom(src => src.MatEnName))
                .ForMember(p => p.Leafcode, opt => opt.MapFrom(src => src.LeafTypeCode))
                .ForMember(p => p.LeafName, opt => opt.MapFrom(src => src.LeafTypeName))
                .ForMember(p => p.MidCode, opt => opt.MapFrom(src => src.MidTypeCode))
                .ForMember(p => p.MidName, opt => opt.MapFrom(src => src.MidTypeName))
                .ForMember(p => p.HeadCode, opt => opt.MapFrom(src => src.HeadTypeCode))
                .ForMember(p => p.HeadName, opt => opt.MapFrom(src => src.HeadTypeName))
                .ForMember(p => p.Description, opt => opt.MapFrom(src => src.Describe))
                .ForMember(p => p.Texture, opt => opt.MapFrom(src => src.Texture))
                .ForMember(p => p.FigureNo, opt => opt.MapFrom(src => src.FigureNo))
                .ForMember(p => p.ComCode, opt => opt.MapFrom(src => src.ComCode))
                .ForMember(p => p.ComName, opt => opt.MapFrom(src => src.ComName))
                .ForMember(p => p.CalcUnit, opt => opt.MapFrom(src => src.CalcUnit))
                .ForMember(p => p.StockUnit, opt => opt.MapFrom(src => src.StockUnit))
                .ForMember(p => p.Weight, opt => opt.MapFrom(src => src.Weight))
                .ForMember(p => p.AddTime, opt => opt.MapFrom(src => DateTime.Now))
                .ForMember(p => p.EditTime, opt => opt.MapFrom(src => DateTime.Now))
                .ForMember(p => p.IsHold, opt => opt.MapFrom(src => src.IsHold))
                .ForMember(p => p.HoldDuration, opt => opt.MapFrom(src => src.HoldDuration))
                .ForMember(p => p.WeightUnit, opt => opt.MapFrom(src => src.WeightUnit));
            #endregion

            #region 磷铜接收通知类

            // WareName is not read from the record; it is always set to the fixed literal "盘条库".
            CreateMap<ptBillPushinfo, PurchaseBillTransFeedBackRequestItem>()
                .ForMember(p => p.RFID, opt => opt.MapFrom(src => src.RFIDBarCode))
                .ForMember(p => p.RodBar, opt => opt.MapFrom(src => src.RodBarCode))
                .ForMember(p => p.MatBarCode, opt => opt.MapFrom(src => src.CLBarCode))
                .ForMember(p => p.LocCode, opt => opt.MapFrom(src => src.WareCellCode))
                .ForMember(p => p.WareCode, opt => opt.MapFrom(src => src.WarehouseCode))
                .ForMember(p => p.WareName, opt => opt.MapFrom(src => "盘条库"));

            #endregion

            #region 铝材SyncMaterInfo


            CreateMap<FJSyncMaterInfoListRequestItem, FJSyncMaterInfoResponseItem>();


            // The source is the fj response item rather than the request item, so a request item
            // reaches the fj model in two steps, first through the request-to-response map.
            // AddTime is stamped at mapping time.
            CreateMap<FJSyncMaterInfoResponseItem, wms.sqlsugar.model.fj.BaseMatinfo>()
              .ForMember(p => p.Code, opt => opt.MapFrom(src => src.MatCode))
              .ForMember(p => p.Name, opt => opt.MapFrom(src => src.MatName))
              .ForMember(p => p.ShortDesc, opt => opt.MapFrom(src => src.Describe))
              .ForMember(p => p.ProCode, opt => opt.MapFrom(src => src.ProCode))
              .ForMember(p => p.ProName, opt => opt.MapFrom(src => src.ProName))
              .ForMember(p => p.ProStre, opt => opt.MapFrom(src => src.ProStre))
              .ForMember(p => p.LinearMax, opt => opt.MapFrom(src => src.LinearMax))
              .ForMember(p => p.LinearMin, opt => opt.MapFrom(src => src.LinearMin))
              .ForMember(p => p.LinearTar, opt => opt.MapFrom(src => src.LinearTar))
              .ForMember(p => p.Plating, opt => opt.MapFrom(src => src.Plating))
              .ForMember(p => p.Mono, opt => opt.MapFrom(src => src.Mono))
              .ForMember(p => p.PlatingWeight, opt => opt.MapFrom(src => src.PlatingWeight))
              .ForMember(p => p.Description,opt => opt.MapFrom(src => src.Describe))
              .ForMember(p => p.AddTime, opt => opt.MapFrom(src => DateTime.Now))

              .ForMember(p => p.IsHold, opt => opt.MapFrom(src => src.IsHold))
              .ForMember(p => p.HoldDuration, opt => opt.MapFrom(src => src.HoldDuration));


            // Passes the fj response item on to the Sx request item by convention.
            CreateMap<FJSyncMaterInfoResponseItem, SxSyncMaterInfoListRequestItem>();


            #endregion



            #region 铝材机台
            // fj push record to the wet-product stock-in feedback item, by name matching.
            CreateMap<wms.sqlsugar.model.fj.BillPushinfo, WetProductStockInFeedBackRequestItem>();
            


            // Machine sync fields carry Machine or Vehicle prefixes, so each one is routed
            // explicitly onto the shorter column names of BillMachinfo.
            CreateMap<SyncMachineInfoRequest, BillMachinfo>()
                .ForMember(p => p.MachNo, opt => opt.MapFrom(src => src.MachineCode))
                .ForMember(p => p.Name, opt => opt.MapFrom(src => src.MachineName))
                .ForMember(p => p.Direction, opt => opt.MapFrom(src => src.VehicleDirection))
                .ForMember(p => p.MacTypeCode, opt => opt.MapFrom(src => src.MachineTypeCode))
                .ForMember(p => p.MacTypeName, opt => opt.MapFrom(src => src.MachineTypeName));
            #endregion
        }
    }
}
