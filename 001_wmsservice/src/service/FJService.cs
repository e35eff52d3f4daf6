/*
 * Handles manual AGV stock-out requests, creates storage-cell layouts, and pages through in-stock
 * inventory for FJService. A stock-out request is checked in a fixed order: the machine's station,
 * open tasks at that station, the cell, and the cell's stock. It then locks the cell and stock
 * rows and writes flow records in one transaction, and hands a task to RingCreateStockOutWcsTask
 * before committing. The layout methods build every cell in memory from nested row, layer and
 * column loops and insert them with one InsertRange. The stock query filters and pages in the
 * database, then maps each row to a response item in memory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using wms.service.IService;
using AutoMapper;
using wms.dataservice;
using wms.dto;
using wms.dto.request.fj;
using wms.dto.response;
using wms.dto.response.fj;
using wms.sqlsugar;
using wms.sqlsugar.consts;
using wms.sqlsugar.model.fj;
using wms.sqlsugar.Validators.hj;
using wms.util;
using wms.util.App;
using wms.util.Check;
using wms.util.Ext;

namespace wms.service.Service
{
    public partial class FJService : IFJService
    {
        /// <summary>
        /// 手动叫套帘生产出库
        /// </summary>
        /// <param name="reqDto"></param>
        /// <returns></returns>
        public SRes ManualCurtainProductionStockOut(ManualCurtainProductionStockOut reqDto)
        {
            var res = new SRes();
            #region 获取机台号
            // The machine must exist and have a Station, because Station is both the in-progress
            // task filter and the WorkBench of the WCS task built later. For an enum, GetHashCode
            // returns its underlying value, so ResCode here becomes 203.
            var mach= _basemachinforepository.GetSingle(x=>x.MachNo== reqDto.WbCode);
            if(mach==null|| string.IsNullOrEmpty(mach.Station))
            {
                res.ResCode = ((ResponseStatusCodeEnum)203).GetHashCode();
                res.ResMsg = reqDto.WbCode + "机台号没有配置AGV点位坐标";
                return res;
            }
            #endregion
            // Only the first two split tables are searched. Any task whose AddrTo is this station
            // and whose Status is below 99 counts as still running and blocks a second request to
            // the same station.
            var tasklist = _wcstaskoldrepository.AsQueryable().SplitTable(tabs => tabs.Take(2)).Where(p => p.AddrTo == mach.Station && (int)p.Status < 99);//工站有任务
            // The query runs only when Any() is called, and a single match is enough to reject the
            // request.
            if (tasklist != null && tasklist.Any())
            {
                res.ResCode = ((ResponseStatusCodeEnum)203).GetHashCode();
                res.ResMsg = mach.Station + "站台号存在进行中的任务，不要重复申请";
                return res;
            }
            #region 1.查询出当前组盘的货位
            // The cell is matched on both code and warehouse code, so the same cell code in
            // another warehouse is not picked up.
            var location = _basewarecellrepository.GetSingle(p => p.Code == reqDto.cellCode && p.WarehouseCode == reqDto.wareCode);
            if (null == location)
            {
                res.ResCode = ((ResponseStatusCodeEnum)2010).GetHashCode();
                res.ResMsg = reqDto.cellCode + ((ResponseStatusCodeEnum)2010).GetDescription();
                return res;
            }
            #region 2.校验当前货位可不可以出库
            // Only a cell in the 已组盘 state can be called out. Cells that are idle, already locked
            // or in any other state are refused with code 206.
            if (location.StateNum != FjLocationState.已组盘)
            {
                res.ResCode = ((ResponseStatusCodeEnum)206).GetHashCode();
                res.ResMsg = reqDto.cellCode + ((ResponseStatusCodeEnum)206).GetDescription() + "货位状态不满足出库条件";
                return res;
            }
            // IsStop equal to 1 marks the cell as disabled, even when its state would allow
            // stock-out.
            if (location.IsStop == 1)
            {
                res.ResCode = ((ResponseStatusCodeEnum)206).GetHashCode();
                res.ResMsg =((ResponseStatusCodeEnum)206).GetDescription() +reqDto.cellCode + "被禁用";
                return res;
            }
            #endregion
            // 3.查询当前组盘状态可不可以申请出库
            var billInvnowModel = _billInvnowrepository.GetFirst(p => p.ContGrpBarCode == location.ContGrpBarCode && p.InvStateCode == InvState.已入库.ToString());
            // A null result here means no stock row for the cell's container barcode is in the 已入库
            // state, so there is nothing to take out.
            if (null == billInvnowModel)
            {
                res.ResCode = ((ResponseStatusCodeEnum)2007).GetHashCode();
                res.ResMsg = ((ResponseStatusCodeEnum)2007).GetDescription();
                return res;
            }
            if (billInvnowModel.InvStateCode != InvState.已入库.ToString())
            {
                res.ResCode = ((ResponseStatusCodeEnum)206).GetHashCode();
                res.ResMsg =reqDto.cellCode + "组盘状态不是已入库";
                return res;
            }
            #region 4.开启事务
            try
            {
                #region 5.调整数据库
                bo o= new bo();
                // All stock rows with this container barcode are read, whatever their state. Each
                // becomes one flow record, so a container with three material rows yields three
                // flow rows.
                var hw = _billInvnowrepository.GetList(x=>x.ContGrpBarCode== location.ContGrpBarCode);
                // One timestamp is taken and reused for the flow rows' AddTime and the stock rows'
                // EditTime, so both show the same moment.
                o.nowTime = DateTime.Now;
                //生成库存流水信息
                var hwflow = _mapper.Map<List<BillInvflow>>(hw);
                //修改库存建议流水状态为锁定
                foreach (var item in hwflow)
                {
                    item.InvStateCode = InvState.出库锁定.ToString();
                    item.AddTime = o.nowTime;
                    // Each mapped flow row gets a fresh Id, so every insert is a new record rather
                    // than a copy of the stock row's key.
                    item.Id=IdFactory.NewId();
                }
                // The transaction starts only after the reads and in-memory mapping, so it covers
                // just the writes below and the WCS task call.
                _db.BeginTran();
                // The update also requires the state to still be 已组盘, which makes it a
                // compare-and-set. If two machines call the same cell, the second update matches
                // no row and returns false. Its transaction is then rolled back and that caller is
                // told to request again.
                if (!_basewarecellrepository.UpdateModelColumns(p => new BaseWarecell() { StateNum = FjLocationState.锁定_等待出库 }, p => p.Id == location.Id && p.StateNum == FjLocationState.已组盘))
                {
                    _db.RollbackTran();
                    res.ResCode = ((ResponseStatusCodeEnum)206).GetHashCode();
                    res.ResMsg = "请重新叫料，" + location.Code + "货位货物已被其他机台叫走!";
                    return res;
                }
                // Every stock row of the container is moved to 出库锁定, matching the state written on
                // the flow rows above.
                _billInvnowrepository.UpdateModelColumns(p => new BillInvnow() { InvStateCode = InvState.出库锁定.ToString(), EditTime = o.nowTime }, p => p.ContGrpBarCode == location.ContGrpBarCode);
                // Inserts the flow records built before the transaction began, one for each stock
                // row read at the start.
                _billInvflow.InsertRange(hwflow);
                #region 组装WCS输出任务 请求数据
                //组装WCS输出任务 请求数据
                var createStockOutRequest = new FJCreateStockOutWcsTaskRequest()
                {
                    ContGrpBarCode = location.ContGrpBarCode,
                    CellNo = location.Code,
                    MatCode = billInvnowModel.MatCode,
                    EquCode = "1",
                    Floor=1,
                    Device=location.WarehouseCode switch
                    {
                        "1N" => "SRM1",
                        "1S" => "SRM2",
                        "2N" => "SRM3",
                        "2S" => "SRM4",
                        "3N" => "SRM5",
                        "3S" => "SRM6",
                        _ => "ERROR"
                    },
                    WorkBench= mach.Station,
                    WarehouseCode=location.WarehouseCode,
                    BusType= FJTaskBusType.AGV组盘出库
                };
                // Anything this call throws skips the commit and goes to the catch below, which
                // rolls back the cell lock, the stock update and the flow inserts.
                RingCreateStockOutWcsTask(createStockOutRequest);
                // The commit comes last, so the database changes persist only if the WCS task was
                // created without an exception.
                _db.CommitTran();
                return res;
                #endregion
                #endregion
            }
            catch (Exception e)
            {
                // Any exception becomes code 206, with the exception's message returned to the
                // caller.
                _db.RollbackTran();
                res.ResCode = ((ResponseStatusCodeEnum)206).GetHashCode();
                res.ResMsg = e.Message; ;
                return res;
            }
            #endregion
            #endregion
        }

        public SRes ProductionBack(FjProductionBackRequest reqDto)
        {
                var res=new SRes();
            return res;
        }


        public SRes ProductionLeftFeedBack(string doccode)//AGV余料反馈
        {
            var res = new SRes();
            return res;
        }

        public SRes ErrorMaterialStockOut(FjErrorMaterialStockOutRequest reqDto)
        {
            var res = new SRes();
            return res;
        }

        public SRes BGradeMaterialStockOut(BGradeMaterialStockOutRequest reqDto)
        {
            var res = new SRes();
            return res;
        }


        public SRes StockChange(FjStockChangeRequest reqDto)
        {
            var res=new SRes();
            return res;
        }

        public SRes BomInfoTrans(BomInfoTransRequest reqDto)
        {
            var res=new SRes();
            return res;
        }



        public SRes FJ1NorthAutoGenerateLocation()
        {
            var resDataDto = new SRes();
            #region 初始化货位配置
            // Each call inserts a new warehouse row with code 1N, and the cells below are linked
            // to its returned Id.
            var BaseWarehouse1W1 = new BaseWarehouse()
            {
                Id = IdFactory.NewId(),
                IsStop = 0,
                Code="1N",
                Name = "分拣库1北",
                AddTime=DateTime.Now,
                AddWho="admin",
                EditTime=DateTime.Now,
                EditWho="admin",
                TypeNum=FjLocationType.零件存储货位
            };
            var b = _basewarehouserepository.InsertReturnEntity(BaseWarehouse1W1);
            var warAreaList = _basewarehouserepository.AsQueryable().ToList();

            string warAreaStr = "";
            var warcellList = new List<BaseWarecell>();
            var result = new List<string>();
            // The loops make 2 rows × 10 layers × 10 columns = 200 cells. contGroupId stays 1, so
            // every cell gets Tunnel 1, Shelf "1" and SCRel "SRM01".
            for (var i = 1; i <= 2; i++)
            {
                var contGroupId = 1;
                for (var j = 1; j <= 10; j++)
                {
                    for (var z = 1; z <= 10; z++)
                    {
                        // The code is row-column-layer-group, each of the first three padded to
                        // two digits. For i=1, z=3, j=5 it is "01-03-05-1", and the name is
                        // "1行3列5层".
                        var cellCode = i.ToString().PadLeft(2, '0') + "-" + z.ToString().PadLeft(2, '0') + "-" + j.ToString().PadLeft(2, '0') + "-" + contGroupId;
                        result.Add(cellCode);
                        var cellName = i.ToString() + "行" + z.ToString() + "列" + j.ToString() + "层";
                        warcellList.Add(new BaseWarecell()
                        {
                            Id = IdFactory.NewId(),
                            WarehouseId = b.Id,
                            WareAreaId = 1669154208777113600,
                            IsStop = 0,
                            Code = cellCode,
                            Name = cellName,
                            StateNum = FjLocationState.空闲货位,
                            TypeNum = FjLocationType.零件存储货位,
                            Size = 1,
                            Shelf = contGroupId + warAreaStr,
                            WarehouseCode = BaseWarehouse1W1.Code,
                            Row = i,
                            Col = z,
                            Layer = j,
                            Depth = 1,
                            Tunnel = contGroupId,
                            SCRel = "SRM" + contGroupId.ToString().PadLeft(2, '0'),
                            ContGrpId = 0,
                            ContGrpBarCode = "",
                            Memo = "",
                            AddWho = "admin",
                            AddTime = DateTime.Now,
                            EditWho = "admin",
                            EditTime = DateTime.Now
                        });
                    }
                }
            }
            // All 200 cells are written in one batch insert after the loops finish.
            _basewarecellrepository.InsertRange(warcellList);
            #endregion
            return resDataDto;
        }
        public SRes FJSouthAutoGenerateLocation()
        {
            var resDataDto = new SRes();
            #region 初始化货位配置
            // Builds the same 2 × 10 × 10 layout as the north method, but under a new warehouse
            // coded 1S.
            var BaseWarehouse1W1 = new BaseWarehouse()
            {
                Id = IdFactory.NewId(),
                IsStop = 0,
                Code = "1S",
                Name = "分拣库1南",
                AddTime = DateTime.Now,
                AddWho = "admin",
                EditTime = DateTime.Now,
                EditWho = "admin",
                TypeNum = FjLocationType.零件存储货位
            };
            var b = _basewarehouserepository.InsertReturnEntity(BaseWarehouse1W1);
            var warAreaList = _basewarehouserepository.AsQueryable().ToList();

            string warAreaStr = "";
            var warcellList = new List<BaseWarecell>();
            var result = new List<string>();
            for (var i = 1; i <= 2; i++)
            {
                var contGroupId = 1;
                for (var j = 1; j <= 10; j++)
                {
                    // Columns run from 11 to 20, so for i=2, z=11, j=1 the code is "02-11-01-1"
                    // and no code overlaps the north method's columns 1 to 10.
                    for (var z = 11; z <= 20; z++)
                    {
                        var cellCode = i.ToString().PadLeft(2, '0') + "-" + z.ToString().PadLeft(2, '0') + "-" + j.ToString().PadLeft(2, '0') + "-" + contGroupId;
                        result.Add(cellCode);
                        var cellName = i.ToString() + "行" + z.ToString() + "列" + j.ToString() + "层";
                        warcellList.Add(new BaseWarecell()
                        {
                            Id = IdFactory.NewId(),
                            WarehouseId = b.Id,
                            WareAreaId = 1669154208777113600,
                            IsStop = 0,
                            Code = cellCode,
                            Name = cellName,
                            StateNum = FjLocationState.空闲货位,
                            TypeNum = FjLocationType.零件存储货位,
                            Size = 1,
                            Shelf = contGroupId + warAreaStr,
                            WarehouseCode = BaseWarehouse1W1.Code,
                            Row = i,
                            Col = z,
                            Layer = j,
                            Depth = 1,
                            Tunnel = contGroupId,
                            SCRel = "SRM2",
                            ContGrpId = 0,
                            ContGrpBarCode = "",
                            Memo = "",
                            AddWho = "admin",
                            AddTime = DateTime.Now,
                            EditWho = "admin",
                            EditTime = DateTime.Now
                        });
                    }
                }
            }
            _basewarecellrepository.InsertRange(warcellList);
            #endregion
            return resDataDto;
        }
        public SRes RingLibraryAutoGenerateLocation(string WareCode)
        {
            #region 初始化A中环库
            var resDataDto = new SRes();
            // WareCode must match an existing warehouse, because the new cells take its Id and
            // Code. Unlike the two methods above, no warehouse row is inserted here.
            var BaseWarehouse1W1 = _basewarehouserepository.GetSingle(x=>x.Code== WareCode);
            var warcellList = new List<BaseWarecell>();
            var result = new List<string>();
                // The loops make 3 × 7 layers × 17 columns = 357 cells. The same k is used as row,
                // as depth and as the code suffix.
                for (var k = 1; k <= 3; k++)
                {
                    for (var j = 1; j <= 7; j++)
                    {
                        for (var z = 1; z <= 17; z++)
                        {
                            // For k=2, z=5, j=3 the code is "02-05-03-02" and the name is
                            // "2行5列3层2深".
                            var cellCode = k.ToString().PadLeft(2, '0') + "-" + z.ToString().PadLeft(2, '0') + "-" + j.ToString().PadLeft(2, '0') + "-" + k.ToString().PadLeft(2, '0');
                        result.Add(cellCode);
                        var cellName = k.ToString() + "行" + z.ToString() + "列" + j.ToString() + "层" + k.ToString()+"深";
                        warcellList.Add(new BaseWarecell()
                        {
                            Id = IdFactory.NewId(),
                            WarehouseId = BaseWarehouse1W1.Id,
                            WareAreaId =1669154208777113600,
                            IsStop =0,
                            Code = cellCode,
                            Name = cellName,
                            StateNum = FjLocationState.空闲货位,
                            TypeNum = FjLocationType.薄片存储货位,
                            Size = 1,
                            Shelf = "1",
                            WarehouseCode = BaseWarehouse1W1.Code,
                            Row = k ,
                            Col = z ,
                            Layer = j,
                            Depth = k,
                            SCRel = "Robot2",
                            ContGrpId = 0,
                            ContGrpBarCode = "",
                            Memo = "",
                            AddWho = "admin",
                            AddTime = DateTime.Now,
                            EditWho = "admin",
                            EditTime = DateTime.Now
                        });
                        }
                    }
                }
           _basewarecellrepository.InsertRange(warcellList);
            #endregion
            return resDataDto;
        }
        public GetFJCurStockListResponse GetCurStockList(GetFJCurStockListRequest reqDto)
        {
            var resDataDto = new GetFJCurStockListResponse()
            {
                ResData = new List<FJResDataItem>()
            };
            int TotalCount = 0;
            // Only 已入库 rows are listed. MatCode and MatName filters are added only when non-empty,
            // and each is a substring match.
            var stoklist = _billInvnowrepository.Context.Queryable<BillInvnow>()
                .Where(p => p.InvStateCode == InvState.已入库.ToString())
                 .WhereIF(!string.IsNullOrEmpty(reqDto.MatCode), p => p.MatCode.Contains(reqDto.MatCode))
                .WhereIF(!string.IsNullOrEmpty(reqDto.MatName), p => p.MatName.Contains(reqDto.MatName))
                .ToPageList(reqDto.PageIndex, reqDto.PageSize, ref TotalCount).Select(p => new FJResDataItem()
                {
                    MatCode = p.MatCode,
                    MatName = p.MatName,
                    MatBarCode = p.CLBarCode,
                    Describe ="",
                    LocCell=p.PutCol.ToString(),
                    LocLayer=p.PutLayer.ToString(),
                    LocRow=p.PutRow.ToString(),
                    LocCode=p.PutRow.ToString()+p.PutCol.ToString()+p.PutLayer.ToString(),
                    ConBarCode=p.ContGrpBarCode,
                    HWBarCode=p.HWBarCode,
                    UpdatedTime=p.EditTime
                });
            // TotalCount is the full match count, while ResData holds at most PageSize items from
            // the requested page.
            resDataDto.TotalCount = TotalCount;
            resDataDto.ResData = stoklist.ToList();
            return resDataDto;
        }

        public SRes<SRes> EnteMainLine(FJEnteMainLineRequest reqDto)
        {
            var res = new SRes<SRes>();
            
            return res;
        }
    }
}
