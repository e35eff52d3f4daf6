/*
 * Handles two jobs. One turns a spool-material request into a new, unsaved BillInvinit record. The
 * other fills a curtain-production call for material: it checks the order, the machine's station
 * and whether the station already has an open task. It then picks a stocked location, ranked first
 * by nearness of warehouse and then by oldest edit time. In one transaction it claims that
 * location, freezes its inventory, writes flow records and creates the stock-out task. The two
 * allocation methods return fixed results.
 */
using AutoMapper;
using SqlSugar;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using wms.dto;
using wms.dto.request.fj;
using wms.dto.response;
using wms.service.IService;
using wms.sqlsugar;
using wms.sqlsugar.model.fj;
using wms.util;
using wms.util.Check;
using wms.util.Ext;

namespace wms.service.Service
{
    public partial class FJService : IFJService
    {
        /// <summary>
        /// Builds the record only from its arguments, with no lookups. A null warehouse gives
        /// WarehouseId 0. A ProductDate that DateTime.Parse cannot read throws FormatException.
        /// Each call gets a new ContGrpId. IsCore is true only when BusType is 1.
        /// </summary>
        public BillInvinit InitInvinitInfo(SpoolMaterialInfoTransRequest reqDto, BaseWarehouse? wareHosue, BillBomsetgrp stack, BaseMatinfo mater,BaseMatinfo promat,FJPalletType fJPalletType)
        {
            // The material barcode fills InvBarCode, both row numbers and CLBarCode. The spool
            // code fills both HWBarCode and ContGrpBarCode. ExecDocsTypeCode holds the enum's
            // underlying number as text.
            var pModel = new BillInvinit()
            {
                InvBarCode = reqDto.MatBarCode,
                WarehouseId = wareHosue?.Id==null? 0: wareHosue.Id,
                ExecStateCode = InvLockState.未锁定.ToString(),
                ExecDocsNo = reqDto.WorkOrder,
                ExecDocsRowNo = reqDto.MatBarCode,
                ExecDocsTypeCode = DocType.叫料单.GetHashCode().ToString(),
                InvInOut = FJInvInOutType.入库,
                ExecWho = "MES",
                EditTime = DateTime.Now,
                InvStateCode = InvState.可用库存.ToString(),
                InDocsNo = reqDto.BillCode,
                InDocsRowNo = reqDto.MatBarCode,
                SuppCode = "", //供应商 外购线材和辅料
                BomDocsNo = stack.BomCode,
                BomSetId = stack.Id,
                SetGrpCode= stack.Code,
                BomMatCode = promat.Code,
                BomMatId = promat.Id,
                BomMatName = promat.Name,
            
                MatId = mater.Id,
                MatCode = mater.Code,
                MatName = mater.Name,
                LengthQty = reqDto.Length,
                TareWQty = reqDto.Weight,
                ProductTime = DateTime.Parse(reqDto.ProductDate),
                RFIDBarCode = "",
                ProductLineNo = reqDto.WbCode,
                Grade = reqDto.Grade,
                HWBarCode = reqDto.SpoolCode,
                HWTypeCode = reqDto.SpoolType,
                ContGrpBarCode = reqDto.SpoolCode,
                ContGrpType = FJContGrpType.料盘,
                ContGrpId = IdFactory.NewId(),
                IsFast = reqDto.IsFast,

                IsRework = false,
                CLBarCode = reqDto.MatBarCode,
                Size = 1, 
                AddTime = DateTime.Now,
                BackReason="",
                
                IsBack=reqDto.IsBack,
                SilkTypeCode = reqDto.SilkType,
                IsCore = reqDto.BusType==1 ? true:false,
                PalletType = fJPalletType,
                };
            // Nothing is saved here, so the caller must insert the returned record.
            return pModel;
        }
        /// <summary>
        /// 分配库位
        /// </summary>
        /// <param name="reqDto"></param>
        /// <returns></returns>
        public bool AllocationWarehouseSort(AllocationWarehouseSortRequest reqDto)
        {
            return true;
        }

        /// <summary>
        /// 分配输送线分拣指令
        /// </summary>
        /// <param name="reqDto"></param>
        /// <returns></returns>
        public SRes AllocationConveyorSort(AllocationConveyorSortRequest reqDto)
        {
            SRes sRes = new SRes();
            var conSort = _billSpoolTransrepository.GetFirst(p => p.ConBarCode == reqDto.BarCode);
            return sRes;
        }

        /// <summary>
        /// 幕布生产出库
        /// 1.立库SRM 托盘出库  WMS直接创建AGV/RGV叉车搬运任务，存在未完成的任务则不能重复下发
        /// </summary>
        /// <param name="reqDto"></param>
        /// <returns></returns>
        public SRes CurtainProductionStockOut(CurtainProductionStockOutRequest reqDto)
        {
            // A missing order stops the call before anything else is read.
            var doc = _billdocrepository.GetSingle(p => p.DocsNo == reqDto.BillCode);
            SRes sRes = new SRes();
            if (doc == null)
            {
                sRes.ResCode = ResponseStatusCodeEnum.数据验证异常.GetHashCode();
                sRes.ResMsg = $"{reqDto.BillCode}工单信息不存在";
                return sRes;
            }

            // Station is used twice later: to look for open tasks and as the task's WorkBench.
            // WarehouseCode sets the order in which warehouses are preferred.
            var mach = _basemachinforepository.GetSingle(x => x.MachNo == reqDto.WbCode);

            if (mach == null || string.IsNullOrEmpty(mach.Station))
            {
                sRes.ResCode = ResponseStatusCodeEnum.数据验证异常.GetHashCode();
                sRes.ResMsg = $"{reqDto.WbCode}机台号没有配置AGV点位坐标";
                return sRes;
            }

            //不能出线材
            var warehouse = _basewarehouserepository.GetList(x => x.TypeNum == WarehouseTypeEnum.成品库).Select(x => x.Id).ToList();

            //如果堆垛机有未完成的任务，则不能下发
            var task = _wcstaskoldrepository.AsQueryable().SplitTable(tabs => tabs.Take(2))
                     .Where(p => p.WorkBench == mach.Station && p.Status < TaskStatusEnum.完成)
                     ;
            // Only the first two split tables are searched. Any status below 完成 counts as in
            // progress, so the station gets at most one open task. Any() is what runs the query.
            if (task != null && task.Any())
            {
                sRes.ResCode = ResponseStatusCodeEnum.数据验证异常.GetHashCode();
                sRes.ResMsg = $"{mach.Station}站台号存在进行中的任务，不要重复申请";
                return sRes;
            }

            //按先进先出原则
            var dataList = _basewarecellrepository.Context.Queryable<BaseWarecell, BillInvnow>((loc, inv) => new object[] 
                { 
                    JoinType.Inner,loc.ContGrpBarCode==inv.ContGrpBarCode
                }
                )
                .Where((loc, inv) => warehouse.Contains(loc.WarehouseId) && loc.IsStop == 0 && loc.StateNum== FjLocationState.有料
                && inv.InvStateCode == InvState.已入库.ToString()
                &&inv.SetGrpCode== doc.SetGrpCode)
                .Select((loc, inv) => new  { locId= loc.Id, loc.ContGrpBarCode,loc.WarehouseId,loc.WarehouseCode, loc.Code, loc.Row, loc.Col, loc.Layer,loc.Depth,loc.EditTime,inv.MatCode,inv.SideNum,inv.CLBarCode,invId = inv.Id })
                .ToList().DistinctBy(x => x.ContGrpBarCode).ToList();

            // The join pairs each location with its inventory rows through the container barcode.
            // It keeps finished-goods warehouses, locations that are not stopped and hold stock,
            // stored inventory, and rows with the order's set-group code. DistinctBy runs in
            // memory and keeps one row per container, since a container can have several inventory
            // rows.
            if (!dataList.Any())
            {
                sRes.ResCode = ResponseStatusCodeEnum.无可用库存.GetHashCode();
                sRes.ResMsg = ResponseStatusCodeEnum.无可用库存.GetDescription();
                return sRes;
            }
            // The list starts with the machine's own warehouse, then its paired side, then the
            // other floors. For example, machine 2S gives 2S, 2N, 1S, 1N, 3S, 3N. A code not
            // handled by the switch leaves the list empty.
            var warehouseCodes = new List<string>();
            switch (mach.WarehouseCode)
            {
                case "1N": warehouseCodes.AddRange(new List<string> { "1N", "1S", "2N", "2S", "3N", "3S" });break;
                case "1S": warehouseCodes.AddRange(new List<string> { "1S", "1N", "2S", "2N", "3S", "3N" });break;
                case "2N": warehouseCodes.AddRange(new List<string> { "2N", "2S", "1N", "1S", "3N", "3S" });break;
                case "2S": warehouseCodes.AddRange(new List<string> { "2S", "2N", "1S", "1N", "3S", "3N" });break;
                case "3N": warehouseCodes.AddRange(new List<string> { "3N", "3S", "2N", "2S", "1N", "1S" });break;
                case "3S": warehouseCodes.AddRange(new List<string> { "3S", "3N", "2S", "2N", "1S", "1N" });break;
            }
            // IndexOf gives -1 for codes not in the list, and those sort ahead of listed ones.
            // With an empty list every row ties, so only EditTime decides, oldest first. Example
            // for machine 2S: a row in 2N (index 1) beats a row in 1N (index 3). Between two rows
            // in 2N, the older EditTime wins. dataList is not empty at this point, so wareCell is
            // set.
            var wareCell = dataList.OrderBy(x => warehouseCodes.IndexOf(x.WarehouseCode)).ThenBy(x=>x.EditTime).FirstOrDefault();
            try
            {
                // These rows are read before the transaction begins. Each mapped flow row gets a
                // new Id, the frozen state and the same timestamp.
                var sendAgv = _billInvnowrepository.GetList(x => x.ContGrpBarCode == wareCell.ContGrpBarCode);
                var nowTime = DateTime.Now;
                var invFlows = _mapper.Map<List<BillInvflow>>(sendAgv);
                foreach (var invflow in invFlows)
                {
                    invflow.InvStateCode = InvState.出库冻结.ToString();
                    invflow.AddTime = nowTime;
                    invflow.Id = IdFactory.NewId();
                }
                //修改立库库位为出库中
                _db.BeginTran();
                // Requiring 有料 in the filter makes this a claim. If another call has already set
                // the location to 出库中, no row changes. The transaction then rolls back and the
                // caller is asked to call again.
                if (!_basewarecellrepository.UpdateModelColumns(p => new BaseWarecell { StateNum=FjLocationState.出库中 }, p => p.Id == wareCell.locId&&p.StateNum== FjLocationState.有料))
                {
                    _db.RollbackTran();
                    sRes.ResCode = ResponseStatusCodeEnum.库位不可用.GetHashCode();
                    sRes.ResMsg = $"请重新叫料，{wareCell.Code}货位货物已被其他机台叫走!";
                    return sRes;
                }
                // Freezes every inventory row of the container with the same nowTime stamped on
                // the flow rows.
                _billInvnowrepository.UpdateModelColumns(p => new BillInvnow { InvStateCode = InvState.出库冻结.ToString(), EditTime = nowTime }, p => p.ContGrpBarCode == wareCell.ContGrpBarCode);

                _billInvflow.InsertRange(invFlows);
                // Each warehouse code maps to one stacker crane, and an unknown code gives
                // "ERROR". EquCode and Floor are fixed values.
                FJCreateStockOutWcsTaskRequest qDto =new FJCreateStockOutWcsTaskRequest()
                {
                    ContGrpBarCode = wareCell.ContGrpBarCode,
                    CellNo = wareCell.Code,
                    MatCode = wareCell.MatCode,
                    EquCode = "1",
                    Floor = 1,
                    Device = wareCell.WarehouseCode switch
                    {
                        "1N"=> "SRM1",
                        "1S"=> "SRM2",
                        "2N"=> "SRM3",
                        "2S"=> "SRM4",
                        "3N"=> "SRM5",
                        "3S"=> "SRM6",
                _=> "ERROR",
            },
                    WorkBench = mach.Station,
                    WarehouseCode = wareCell.WarehouseCode,
                    BusType = FJTaskBusType.出料盘任务
                };
                // The task is created inside the same transaction. If it throws, the catch block
                // rolls back the location claim, the freeze and the flow rows.
                RingCreateStockOutWcsTask(qDto);

                // The commit runs only after every step above has succeeded.
                _db.CommitTran();
            }
            catch (Exception ex)
            {
                _db.RollbackTran();
                // The exception text is passed straight to the caller as the message.
                sRes.ResCode = ResponseStatusCodeEnum.Fail.GetHashCode();
                sRes.ResMsg = ex.Message;
            }
            // On success, sRes keeps the values it was constructed with.
            return sRes;
        }
    }
}
