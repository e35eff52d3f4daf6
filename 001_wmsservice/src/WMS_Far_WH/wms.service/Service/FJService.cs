/*
 * Chooses a storage cell for a spool entering a ring warehouse, working from the task record kept
 * in the split WCS task history tables. RingApplyStockInLoc first honours a destination already
 * written on the task. Otherwise it makes sure a current inventory row in the Cung state exists
 * for the spool's barcode, and attaches the spool to an open palletizing group for its material.
 * It then searches lanes of three cells (depths 1, 2 and 3 sharing column and layer) for a free
 * slot and works out the next sequence number from the group's BOM set entries. The group count,
 * cell reservation, task destination and inventory size are then written in one transaction on
 * _db. Failures and caught exceptions come back in the same SRes, with ResCode and ResMsg
 * describing them.
 */
using AutoMapper;
using Microsoft.Extensions.Logging;
using SqlSugar;
using System;
using System.Linq;
using wms.dto;
using wms.dto.request.fj;
using wms.dto.response;
using wms.dto.response.fj;
using wms.rep;
using wms.service.IService;
using wms.sqlsugar.model.fj;
using wms.util;
using WCS.Entity.fj;
using wms.util.Ext;
using wms.util.Check;
using Castle.Core.Logging;
namespace wms.service.Service
{
    public partial class FJService: IFJService
    {
        #region 立库
        #region 环形立库
        ///// <summary>
        ///// 申请空闲货位信息
        ///// </summary>
        ///// <param name="reqEntity">请求实体类</param>
        ///// <returns></returns>
        public SRes<FJApplyStockInLocResponse> RingApplyStockInLoc(FJApplyStockInLocRequest reqEntity)
        {
            // The response starts as SUCCESS with an empty ResData, and every failure branch below
            // overwrites the code and message before returning early. ResCode is the enum's
            // GetHashCode, which for an enum is its underlying integer value.
            var res = new SRes<FJApplyStockInLocResponse>
            {
                ResCode = ResponseStatusCodeEnum.SUCCESS.GetHashCode(),
                ResMsg = ResponseStatusCodeEnum.SUCCESS.GetDescription(),
                ResData = new FJApplyStockInLocResponse(),
            };

            // The outer try turns exceptions raised outside the transaction into a CELLLOCKED
            // response carrying the exception message, for example from an unparsable AddrTo or an
            // empty sequence list. No rollback happens at this level.
            try
            {
                // The task is looked up by TaskNum in only three of the split history tables, so a
                // task stored in any other split table is reported as NODATA.
                var wcsTask = _wcstaskoldrepository.AsQueryable()
                                                         .SplitTable(tabs => tabs.Take(3))
                                                         .Where(p => p.Id == reqEntity.TaskNum)
                                                         .First();
                // A missing task ends the call with NODATA before anything is read or written.
                if (wcsTask == null)
                {
                    res.ResCode = ResponseStatusCodeEnum.NODATA.GetHashCode();
                    res.ResMsg = ResponseStatusCodeEnum.NODATA.GetDescription();
                    return res;
                }
                //出库任务分配货位报错
                if (wcsTask.Type == TaskType.Out)
                {
                    // Outbound tasks are refused with TASKTYPEMUTABLE and the task id in the
                    // message; every other task type goes on.
                    res.ResCode = ResponseStatusCodeEnum.TASKTYPEMUTABLE.GetHashCode();
                    res.ResMsg = "该任务是出库任务，不能分配货位；任务号" + wcsTask.Id;
                    return res;
                }

                //是否指定了入库库口
                if (!string.IsNullOrEmpty(wcsTask.AddrTo) && wcsTask.AddrTo != "Robot")
                {
                    // A destination already on the task is returned as-is, without any reservation
                    // or write; "already" means anything other than empty or the literal "Robot".
                    // This is also the path a repeat call for the same task takes once the
                    // transaction below has stored the chosen cell in AddrTo.
                    res.ResData.CellNo = wcsTask.AddrTo;
                    // The code is split on '-' into row, column and layer, so "2-15-4" gives Row
                    // 2, Colomn 15, Layer 4. Split never yields null elements, so each part goes
                    // straight to int.Parse. Fewer than three parts, or a part that is not a
                    // number, throws into the outer catch. Depth is not set on this path.
                    res.ResData.Row = wcsTask.AddrTo.Split('-')[0] != null ? int.Parse(wcsTask.AddrTo.Split('-')[0]) : 0;
                    res.ResData.Colomn = wcsTask.AddrTo.Split('-')[1] != null ? int.Parse(wcsTask.AddrTo.Split('-')[1]) : 0;
                    res.ResData.Layer = wcsTask.AddrTo.Split('-')[2] != null ? int.Parse(wcsTask.AddrTo.Split('-')[2]) : 0;
                    return res;
                }

                //库区
                var wareHouse = _basewarehouserepository.GetFirst(p => p.Code == wcsTask.WarehouseCode);
                if (wareHouse == null)
                {
                    // An unknown warehouse code stops the call before any inventory is touched.
                    // When found, the warehouse supplies the Id that filters cells and the Code
                    // whose "N" later decides the sequence direction.
                    res.ResCode = ResponseStatusCodeEnum.WAREHOUSECODEISNOTEXIST.GetHashCode();
                    res.ResMsg = ResponseStatusCodeEnum.WAREHOUSECODEISNOTEXIST.GetDescription();
                    return res;
                }
                //查找库存信息
                var stock = _billInvnowrepository.GetFirst(p => p.HWBarCode == wcsTask.BarCode);
                //查找条码
                if (stock == null)
                {
                    //库存信息中是否已存在指定的工字轮
                    var cp = _billInvinitrepository.GetList(x => x.HWBarCode == wcsTask.BarCode).OrderByDescending(x => x.AddTime).FirstOrDefault();
                    //没有库存信息也没有条码信息
                    if (cp == null)
                    {
                        // Neither a current inventory row nor an initial-inventory row exists for
                        // the barcode, so the spool cannot be placed. This is reported under the
                        // CELLLOCKED code with its own message.
                        res.ResCode = ResponseStatusCodeEnum.CELLLOCKED.GetHashCode();
                        res.ResMsg = "无条码信息";
                        return res;
                    }
                    else
                    {

                        //保存形成库存信息
                        stock = _mapper.Map<BillInvnow>(cp);
                        // The newest initial-inventory row, chosen by AddTime, is copied by
                        // AutoMapper into a current-inventory row. It then gets a fresh id, the
                        // current time and the Cung state, so it passes the state check just
                        // below.
                        stock.AddTime = DateTime.Now;
                        stock.InvStateCode = InvState.Cung.ToString();
                        stock.Id = IdFactory.NewId();
                        if (!_billInvnowrepository.Insert(stock))
                        {
                            // If the insert reports failure the call stops with ERROR, and nothing
                            // else has been written yet.
                            res.ResCode = ResponseStatusCodeEnum.ERROR.GetHashCode();
                            res.ResMsg = "满轮库存信息存储失败";
                            return res;
                        }
                    }
                }
                // Only inventory in the Cung state may be stored. An existing row in any other
                // state ends the call, with the barcode named in the message.
                if (stock.InvStateCode != InvState.Cung.ToString())
                {
                    res.ResCode = ResponseStatusCodeEnum.CELLLOCKED.GetHashCode();
                    res.ResMsg = "工字轮" + wcsTask.BarCode + "库存状态异常，不是已组盘,请检查相关任务信息";
                    return res;
                }
                //查询满轮码垛信息
                var ringPalletizingInfo = _billRingPalletizingInfo.GetFirst(x => x.BomCode.Contains(wcsTask.MatCode)
                                                                                                 && x.HWCountQty > x.HaveQty && x.Out == false);//查询有无满轮码垛信息
                //新增满轮码垛信息
                if (ringPalletizingInfo == null)
                {
                    // No open group was found, meaning one whose BomCode contains the material, is
                    // not marked Out and still has HaveQty below HWCountQty. A new group is
                    // therefore built from the first BOM set group for the material. It starts at
                    // HaveQty 0, with LastXYNO 0 when the warehouse code contains "N" and 16
                    // otherwise.
                    var bomsetgrp = _billBomsetgrpRepository.GetFirst(x => x.BomCode.Contains(wcsTask.MatCode));
                    ringPalletizingInfo = new BillRingPalletizingInfo
                    {
                        Id = IdFactory.NewId(),
                        WareHouseId = wareHouse.Id,
                        BomSetGrpId = bomsetgrp.Id,
                        HWCountQty = bomsetgrp.HWCountQty,
                        BomCode = bomsetgrp.BomCode,
                        HaveQty = 0,//新增加，默认0
                        Out = false,//新增加，默认0
                        LastXYNO = wareHouse.Code.Contains("N") ? 0 : 16,//新增加，负轴始终以0开始，正轴以16开始
                    };

                    // The new group is inserted outside the transaction, so it stays stored even
                    // if a later step fails; a failed insert returns ERROR.
                    if (!_billRingPalletizingInfo.Insert(ringPalletizingInfo))
                    {
                        res.ResCode = ResponseStatusCodeEnum.ERROR.GetHashCode();
                        res.ResMsg = "环形库满轮码垛信息存储失败";
                        return res;
                    }
                }
                // Looks for lanes already bound to this group: three cells in the same warehouse
                // with equal column and layer, at depths 1, 2 and 3. None may be stopped, all must
                // match the task's GoodsType size, and the depth-3 cell's GroupID must equal the
                // group id. The state filter keeps three shapes: depth 1 empty in front of
                // occupied or reserved cells, depths 1 and 2 empty in front of an occupied or
                // reserved depth 3, or all three empty. An occupied or reserved depth 3 must also
                // hold inventory of the task's MatCode, joined on ContGrpBarCode.
                var WareCell = _basewarecellrepository.Context.Queryable<BaseWarecell, BillInvnow, BaseWarecell, BillInvnow, BaseWarecell, BillInvnow>((loc1, inv1, loc2, inv2, loc3, inv3) => new object[] {
                                                                                                   JoinType.Left,loc1.ContGrpBarCode==inv1.ContGrpBarCode,
                                                                                                   JoinType.Left,loc2.Col==loc1.Col && loc2.Layer==loc1.Layer,
                                                                                                   JoinType.Left,loc2.ContGrpBarCode==inv2.ContGrpBarCode,
                                                                                                   JoinType.Left,loc3.Col == loc2.Col && loc3.Layer == loc2.Layer,
                                                                                                   JoinType.Left,loc3.ContGrpBarCode==inv3.ContGrpBarCode
                                                                                               })
                                                                                               .Where((loc1, inv1, loc2, inv2, loc3, inv3) => loc1.WarehouseId == wareHouse.Id
                                                                                               && loc2.WarehouseId == wareHouse.Id
                                                                                               && loc3.WarehouseId == wareHouse.Id)
                                                                                               .Where((loc1, inv1, loc2, inv2, loc3, inv3) => loc1.IsStop == 0
                                                                                               && loc2.IsStop == 0
                                                                                               && loc3.IsStop == 0)
                                                                                                //规格
                                                                                               .Where((loc1, inv1, loc2, inv2, loc3, inv3) => loc1.Size == wcsTask.GoodsType
                                                                                               && loc2.Size == wcsTask.GoodsType
                                                                                               && loc3.Size == wcsTask.GoodsType)
                                                                                               //深度
                                                                                               .Where((loc1, inv1, loc2, inv2, loc3, inv3) => loc1.Depth == 1
                                                                                               && loc2.Depth == 2
                                                                                               && loc3.Depth == 3)
                                                                                               //每组第三排
                                                                                               .Where((loc1, inv1, loc2, inv2, loc3, inv3) => loc3.GroupID == ringPalletizingInfo.Id)
                                                                                               //过滤规则
                                                                                               .Where((loc1, inv1, loc2, inv2, loc3, inv3) => (loc1.StateNum == FjLocationState.空货位 && (loc2.StateNum == FjLocationState.有货 ||
                                                                                                                                                             loc2.StateNum == FjLocationState.预约空库位) && loc3.StateNum == FjLocationState.有货)

                                                                                                                                     || (loc1.StateNum == FjLocationState.空货位 && loc2.StateNum == FjLocationState.空货位
                                                                                                                                     && (loc3.StateNum == FjLocationState.有货 || loc3.StateNum == FjLocationState.预约空库位))

                                                                                                                                     || (loc1.StateNum == FjLocationState.空货位 && loc2.StateNum == FjLocationState.空货位 && loc3.StateNum == FjLocationState.空货位)
                                                                                               )
                                                                                               .Where((loc1, inv1, loc2, inv2, loc3, inv3) => loc3.StateNum == FjLocationState.空货位 || (loc3.StateNum == FjLocationState.有货 || loc3.StateNum == FjLocationState.预约空库位) && inv3.MatCode == wcsTask.MatCode)
                                                                                               .Select((loc1, inv1, loc2, inv2, loc3, inv3) => new
                                                                                               {
                                                                                                   Loc1Code = loc1.Code,
                                                                                                   Loc1Id = loc1.Id,
                                                                                                   Loc1Row = loc1.Row,
                                                                                                   Loc1Col = loc1.Col,
                                                                                                   Loc1Layer = loc1.Layer,
                                                                                                   Loc1Depth = loc1.Depth,
                                                                                                   Loc1Size = loc1.Size,
                                                                                                   Loc1StateNum = loc1.StateNum,
                                                                                                   Loc1ContGrpBarCode = loc1.ContGrpBarCode,
                                                                                                   Inv1MatCode = inv1.MatCode,
                                                                                                   Loc2Code = loc2.Code,
                                                                                                   Loc2Id = loc2.Id,
                                                                                                   Loc2Row = loc2.Row,
                                                                                                   Loc2Col = loc2.Col,
                                                                                                   Loc2Layer = loc2.Layer,
                                                                                                   Loc2Depth = loc2.Depth,
                                                                                                   Loc2Size = loc2.Size,
                                                                                                   Loc2StateNum = loc2.StateNum,
                                                                                                   Loc2ContGrpBarCode = loc2.ContGrpBarCode,
                                                                                                   Inv2MatCode = inv2.MatCode,
                                                                                                   Loc3Code = loc3.Code,
                                                                                                   Loc3Id = loc3.Id,
                                                                                                   Loc3Row = loc3.Row,
                                                                                                   Loc3Col = loc3.Col,
                                                                                                   Loc3Layer = loc3.Layer,
                                                                                                   Loc3Depth = loc3.Depth,
                                                                                                   Loc3Size = loc3.Size,
                                                                                                   Loc3StateNum = loc3.StateNum,
                                                                                                   Loc3ContGrpBarCode = loc3.ContGrpBarCode,
                                                                                                   Inv3MatCode = inv3.MatCode,
                                                                                               }).ToList();
                if (WareCell.Any())
                {
                    // Rows are sorted by the numeric FjLocationState values of depth 3, then depth
                    // 2, then depth 1, descending, and the first row is taken. Which lane shape
                    // wins therefore depends on how those enum values are numbered.
                    var list = WareCell.OrderByDescending(x => x.Loc3StateNum).ThenByDescending(x => x.Loc2StateNum).ThenByDescending(x => x.Loc1StateNum).First();
                    // The slot returned is the deepest empty cell of the chosen lane. Every shape
                    // the filter keeps has an empty depth 1, so one of these three branches always
                    // fills CellNo.
                    if (list.Loc3StateNum == FjLocationState.空货位)
                    {
                        // Depth 3 is empty, which the filter allows only when all three cells of
                        // the lane are empty.
                        res.ResData.CellNo = list.Loc3Code;
                        res.ResData.Row = list.Loc3Row;
                        res.ResData.Colomn = list.Loc3Col;
                        res.ResData.Layer = list.Loc3Layer;
                        res.ResData.Depth = list.Loc3Depth;
                    }
                    else if (list.Loc2StateNum == FjLocationState.空货位)
                    {
                        // Depth 3 is occupied or reserved here, so the spool goes to the middle
                        // cell.
                        res.ResData.CellNo = list.Loc2Code;
                        res.ResData.Row = list.Loc2Row;
                        res.ResData.Colomn = list.Loc2Col;
                        res.ResData.Layer = list.Loc2Layer;
                        res.ResData.Depth = list.Loc2Depth;
                    }
                    else if (list.Loc1StateNum == FjLocationState.空货位)
                    {
                        // Depths 2 and 3 are both occupied or reserved, so the front cell is the
                        // last free slot in this lane.
                        res.ResData.CellNo = list.Loc1Code;
                        res.ResData.Row = list.Loc1Row;
                        res.ResData.Colomn = list.Loc1Col;
                        res.ResData.Layer = list.Loc1Layer;
                        res.ResData.Depth = list.Loc1Depth;
                    }
                }
                else
                {
                    // No bound lane qualified, so the search moves to a lane not yet assigned to
                    // any group. It uses the same warehouse, column, layer, size and depth rules,
                    // with GroupID 0 and all three cells empty.
                    var anotherCell = _basewarecellrepository.Context.Queryable<BaseWarecell, BaseWarecell, BaseWarecell>((loc1, loc2, loc3) => new object[]
                   {
                                                                                                        JoinType.Left,loc2.Col==loc1.Col && loc2.Layer==loc1.Layer,
                                                                                                        JoinType.Left,loc3.Col == loc2.Col && loc3.Layer == loc2.Layer
                   })
                                                                       .Where((loc1, loc2, loc3) => loc1.WarehouseId == wareHouse.Id
                                                                      && loc2.WarehouseId == wareHouse.Id
                                                                      && loc3.WarehouseId == wareHouse.Id)
                                                                      .Where((loc1, loc2, loc3) => loc1.IsStop == 0
                                                                      && loc2.IsStop == 0
                                                                      && loc3.IsStop == 0)
                                                                       //规格
                                                                      .Where((loc1, loc2, loc3) => loc1.Size == wcsTask.GoodsType
                                                                      && loc2.Size == wcsTask.GoodsType
                                                                      && loc3.Size == wcsTask.GoodsType)
                                                                      //深度
                                                                      .Where((loc1, loc2, loc3) => loc1.Depth == 1
                                                                      && loc2.Depth == 2
                                                                      && loc3.Depth == 3)
                                                                       //未分配
                                                                      .Where((loc1, loc2, loc3) => loc1.GroupID == 0
                                                                      && loc2.GroupID == 0
                                                                      && loc3.GroupID == 0)

                                                                      //空货位
                                                                      .Where((loc1, loc2, loc3) => loc1.StateNum == FjLocationState.空货位
                                                                      && loc2.StateNum == FjLocationState.空货位
                                                                      && loc3.StateNum == FjLocationState.空货位)
                                                                     .Select((loc1, loc2, loc3) => new
                                                                     {
                                                                         Loc1Code = loc1.Code,
                                                                         Loc1Id = loc1.Id,
                                                                         Loc1Row = loc1.Row,
                                                                         Loc1Col = loc1.Col,
                                                                         Loc1Layer = loc1.Layer,
                                                                         Loc1Depth = loc1.Depth,
                                                                         Loc1Size = loc1.Size,
                                                                         Loc1StateNum = loc1.StateNum,
                                                                         Loc1ContGrpBarCode = loc1.ContGrpBarCode,
                                                                         Loc2Code = loc2.Code,
                                                                         Loc2Id = loc2.Id,
                                                                         Loc2Row = loc2.Row,
                                                                         Loc2Col = loc2.Col,
                                                                         Loc2Layer = loc2.Layer,
                                                                         Loc2Depth = loc2.Depth,
                                                                         Loc2Size = loc2.Size,
                                                                         Loc2StateNum = loc2.StateNum,
                                                                         Loc2ContGrpBarCode = loc2.ContGrpBarCode,
                                                                         Loc3Code = loc3.Code,
                                                                         Loc3Id = loc3.Id,
                                                                         Loc3Row = loc3.Row,
                                                                         Loc3Col = loc3.Col,
                                                                         Loc3Layer = loc3.Layer,
                                                                         Loc3Depth = loc3.Depth,
                                                                         Loc3Size = loc3.Size,
                                                                         Loc3StateNum = loc3.StateNum,
                                                                         Loc3ContGrpBarCode = loc3.ContGrpBarCode,
                                                                     }).ToList();
                    if (anotherCell.Any())
                    {
                        // Every candidate has three empty cells, so the sort keys are equal and
                        // the first row as returned is used. The depth-3 cell is chosen so the
                        // lane fills from the back. Writing the group id onto that cell in the
                        // transaction binds the lane, so later calls find it through the first
                        // query.
                        var list = anotherCell.OrderByDescending(x => x.Loc3StateNum).ThenByDescending(x => x.Loc2StateNum).ThenByDescending(x => x.Loc1StateNum).First();
                        res.ResData.CellNo = list.Loc3Code;
                        res.ResData.Row = list.Loc3Row;
                        res.ResData.Colomn = list.Loc3Col;
                        res.ResData.Layer = list.Loc3Layer;
                        res.ResData.Depth = list.Loc3Depth;
                    }
                }
                // CellNo is still empty only when neither search found a lane. STORAGENOTENOUGH is
                // returned and no cell is reserved, though a group or inventory row inserted above
                // stays stored.
                if (string.IsNullOrEmpty(res.ResData.CellNo))
                {
                    res.ResCode = ResponseStatusCodeEnum.STORAGENOTENOUGH.GetHashCode();
                    res.ResMsg = ResponseStatusCodeEnum.STORAGENOTENOUGH.GetDescription();
                    return res;
                }
                //判定工序先后顺序
                if (wareHouse.Code.Contains("N"))//指定为负轴
                {
                    // For a warehouse code containing "N", the sequence is the smallest XYNo above
                    // LastXYNO among the group's BOM set entries, converted to int. It is then
                    // shifted by depth: +2 at depth 3, unchanged at depth 2, -2 at depth 1. For
                    // example, LastXYNO 0 with XYNos 1 to 16 gives 1, and a depth-3 cell turns it
                    // into 3. First throws when no XYNo is above LastXYNO, and the outer catch
                    // reports that.
                    var caceh = _billBomsetinfoRepository.GetList(x => x.BomSetHdrId == ringPalletizingInfo.BomSetGrpId).Select(x => System.Convert.ToInt32(x.XYNo)).Where(x => x > ringPalletizingInfo.LastXYNO).OrderBy(x => x).First();

                    switch (res.ResData.Depth)
                    {
                        case 3:
                            caceh += 2;
                            break;
                        case 2:
                            caceh += 0;
                            break;
                        case 1:
                            caceh -= 2;
                            break;
                    }
                    // The shifted value becomes the group's new LastXYNO, so the next lookup for
                    // this group starts above it.
                    ringPalletizingInfo.LastXYNO = caceh;
                }
                else
                {
                    // For other warehouses the sequence runs downward: the largest XYNo below
                    // LastXYNO, with no depth shift. For example, LastXYNO 16 with XYNos 1 to 16
                    // gives 15. An empty result makes First throw into the outer catch.
                    var caceh = _billBomsetinfoRepository.GetList(x => x.BomSetHdrId == ringPalletizingInfo.BomSetGrpId).Select(x => System.Convert.ToInt32(x.XYNo)).Where(x => x < ringPalletizingInfo.LastXYNO).OrderByDescending(x => x).Select(x => x).First();
                    ringPalletizingInfo.LastXYNO = caceh;
                }


                #region                
                // The task is read again from the same three split tables, and its BarCode is what
                // the reserved cell records as ContGrpBarCode.
                WCS_TaskOld task = _wcstaskoldrepository.AsQueryable().Where(p => p.Id == reqEntity.TaskNum).SplitTable(x => x.Take(3)).First();

                #region 事务处理
                // The inner try wraps the writes, so an exception rolls the transaction back
                // before the error is returned.
                try
                {
                    // From here the group count, cell reservation and task destination are
                    // committed together, or rolled back together on _db.
                    _db.BeginTran();
                    //更新满轮码垛信息
                    if (!_billRingPalletizingInfo.UpdateModelColumns(p => new BillRingPalletizingInfo
                    {
                        HaveQty = ringPalletizingInfo.HaveQty + 1,
                        LastXYNO = ringPalletizingInfo.LastXYNO
                    }, p => p.Id == ringPalletizingInfo.Id))
                    {
                        // The group's HaveQty becomes the value read earlier plus one, and
                        // LastXYNO takes the value just computed. A false result rolls back and is
                        // reported as the cell being locked.
                        _db.RollbackTran();
                        res.ResCode = ResponseStatusCodeEnum.CELLLOCKED.GetHashCode();
                        res.ResMsg = "货位" + res.ResData.CellNo + "被锁定";
                        return res;
                    }
                    //更新货位信息
                    if (!_basewarecellrepository.UpdateModelColumns(p => new BaseWarecell
                    {
                        StateNum = FjLocationState.预约空库位,
                        ContGrpBarCode = task.BarCode,
                        ContGrpId = stock.ContGrpId,
                        GroupID = ringPalletizingInfo.Id,
                        EditTime = DateTime.Now,
                        XYNO = ringPalletizingInfo.LastXYNO, //写入顺序号
                    }, p => p.WarehouseId == wareHouse.Id
                       && p.Code == res.ResData.CellNo
                       && p.StateNum == FjLocationState.空货位))
                    {
                        // The cell is updated only where its StateNum is still empty in this
                        // warehouse, so a cell taken since the search no longer matches the
                        // filter. A false result also rolls back the group update. On success the
                        // cell becomes a reserved empty location holding the barcode, container
                        // group, group id and sequence number.
                        _db.RollbackTran();
                        res.ResCode = ResponseStatusCodeEnum.CELLLOCKED.GetHashCode();
                        res.ResMsg = "货位" + res.ResData.CellNo + "被锁定";
                        return res;
                    }
                    //更新任务信息
                    if (!_wcstaskoldrepository.UpdateSplitTableModelColumns(x => new WCS_TaskOld
                    {
                        AddrTo = res.ResData.CellNo
                    }, x => x.Id == wcsTask.Id))
                    {
                        // Writing the cell code into the task's AddrTo is what later sends a
                        // repeat request for this task down the early-return path. A false result
                        // rolls back both earlier updates.
                        _db.RollbackTran();
                        res.ResCode = ResponseStatusCodeEnum.CELLLOCKED.GetHashCode();
                        res.ResMsg = "货位" + res.ResData.CellNo + "更新货位至任务历史表失败";
                        return res;
                    }
                    //锁定的时候同步更新库存的长宽高
                    _billInvnowrepository.UpdateModelColumns(x => new BillInvnow
                    {
                        Size = reqEntity.Height,
                    }, x => x.Id == stock.Id);
                    // The inventory Size update just above takes the request's Height, and its
                    // result is not checked, so the commit happens whatever it returns.
                    _db.CommitTran();

                }
                #endregion
                catch (Exception ex)
                {
                    //事务回滚
                    _db.RollbackTran();
                    // The exception rolls back whatever part of the transaction ran. It is logged
                    // at information level, and its message is returned under CELLLOCKED.
                    _logger.LogInformation(ex.ToString());
                    res.ResCode = ResponseStatusCodeEnum.CELLLOCKED.GetHashCode();
                    res.ResMsg = ex.Message;
                }
                #endregion               
            }
            catch (Exception ex)
            {
                // Exceptions outside the transaction end here, including those from parsing,
                // inserts and the sequence lookup. Nothing is rolled back, so rows inserted
                // earlier remain.
                res.ResCode = ResponseStatusCodeEnum.CELLLOCKED.GetHashCode();
                res.ResMsg = ex.Message;
            }
            // On success ResData carries the cell code, row, column, layer and depth under the
            // SUCCESS code set at the start.
            return res;
        }
        #endregion
        #endregion
    }
}
