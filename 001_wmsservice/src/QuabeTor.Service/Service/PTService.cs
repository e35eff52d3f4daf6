/*
 * Serves warehouse operations: it clears a location's pallet binding, pages document lists from
 * the data service, creates manual outbound tasks for stocked locations, generates location
 * records for a grid, and registers RFID pallets as new inventory. Each write path checks its
 * inputs first and stops at the first failure, then wraps its writes in BeginTran/CommitTran on
 * the shared _db and calls RollbackTran in its catch. Every inventory change pairs a ptBillInvnow
 * write with a ptBillInvFlow record. ManualTask and PdaGroupStock return their SRes serialized by
 * ToCamelCaseString, and the other methods return the SRes object itself.
 */
using AutoMapper;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SqlSugar;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using wms.dataservice.DataService.PT;
using wms.dataservice.IDataSetvice;
using wms.dto;
using wms.dto.request.pt.dto;
using wms.dto.response;
using wms.dto.response.pt.dto;
using wms.dto.server;
using wms.service.IService;
using wms.service.Service;
using wms.service.Utils;
using wms.sqlsugar;
using wms.sqlsugar.model;
using wms.sqlsugar.model.pt;
using wms.util.APIHelper;
using wms.util.Check;
using wms.util.Ext;
using wms.util.Extensions;
using static System.Net.Mime.MediaTypeNames;

namespace wms.service.Service
{
    public partial class PTService : IPTService
    {
        /// <summary>
        /// 解绑设备地址
        /// </summary>
        /// <param name="request"></param>
        public SRes<int> Unbounding(PtUnboundRequest request)
        {
            // The response starts at 500, and only the full success path overwrites it, so any
            // early return that sets no code of its own reports 500.
            SRes<int> response = new() { ResCode = 500 };
            //请先完成任务，再进行操作

            List<ptWCS_TaskInfo> tasks = _ptwcsTaskinfo.GetList(p => p.AddrFrom == request.Equip && p.Status < TaskStatus.已完成);
            // Any task that starts at this equipment and has a status below 已完成 blocks the
            // unbinding, so a running task never loses the location it reads from.
            if (tasks.Any())
            {
                response.ResCode = ResponseStatusCodeEnum.有未完成的任务请核实后在进行操作.GetHashCode();
                response.ResMsg = ResponseStatusCodeEnum.有未完成的任务请核实后在进行操作.GetDescription();
                return response;
            }

            // The location is loaded here, before the update below clears it, so the entity still
            // holds the old ContGrpBarCode that the inventory lookup needs.
            var ptBaseWareLocation = _baseWareLocationrepository.GetSingle(p => p.Code == request.Equip);
            if (ptBaseWareLocation == null)
            {
                response.ResCode = ResponseStatusCodeEnum.该货位不存在.GetHashCode();
                response.ResMsg = ResponseStatusCodeEnum.该货位不存在.GetDescription();
                return response;
            }

            // Unbinding only goes ahead when the data service finds container barcodes bound to
            // this equipment; otherwise nothing is written.
            var InvContList = _iptDataService.GetContBarCodeByEquip(request.Equip);
          
            if (InvContList.Any())
            {
                // The location reset, the inventory delete and the flow insert commit or roll back
                // together.
                _db.BeginTran();
                try
                {
                    // 解绑清空组盘码
                    var count = _baseWareLocationrepository.UpdateSetColumnsTrue(p => new ptBaseWareLocation
                    {
                        ContGrpId = 0/*,状态不改变*/,
                        ContGrpBarCode = ""/*,状态不改变*/,
                        EditTime = DateTime.Now
                    }, p => request.Equip == p.Code);
                    // 已经执行库存库存查询
                    var stock = _ptbillInvnow.GetList(p => p.ContGrpBarCode == ptBaseWareLocation.ContGrpBarCode);
                    // An empty pallet has no inventory rows, so it needs only the location reset.
                    if (stock.Count > 0)
                    {
                        _ptbillInvnow.DeleteByIds(stock);
                        // The deleted inventory rows are mapped into flow rows and inserted in one
                        // batch, so the flow table keeps a record of what was unbound.
                        _ptBillInvFlow.AsSugarClient().InsertRange(_mapper.Map<List<ptBillInvFlow>>(stock));
                    }
                    _db.CommitTran();
                }
                catch (Exception ex)
                {
                    _db.RollbackTran();
                    // Casting the enum to int and taking the int's hash gives the numeric status
                    // code itself.
                    response.ResCode = ((int)ResponseStatusCodeEnum.系统异常).GetHashCode();
                    response.ResMsg = ResponseStatusCodeEnum.系统异常.GetDescription();
                    return response;
                }
            }
            else
            {
                // Only the message is set on this path, so the caller sees it with the initial 500
                // code.
                response.ResMsg = ResponseStatusCodeEnum.未找到当前设备绑定的业务数据.GetDescription();
                return response;
            }
            response.ResCode = ResponseStatusCodeEnum.成功.GetHashCode();
            return response;
        }

        /// <summary>
        /// 立库出库单列表（根据单据号）
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public SRes<PtDocumentsdetailList> GetDocumentDetailListByDocsNo(PtDocumentsRequest request)
        {
            SRes<PtDocumentsdetailList> response = new SRes<PtDocumentsdetailList>() { ResDataList = new List<PtDocumentsdetailList>() };
            (List<PtDocumentsdetailList> ResDataList, int? ToCount) = _iptDataService.GetDocumentDetailListByDocsNo(request);
            response.ResDataList = ResDataList;
            response.ToCount = ToCount;
            response.PageIndex = request.PageIndex;
            response.PageSize = request.PageSize;
            // The page count is rounded up, so a partial last page still counts: 25 rows at
            // PageSize 10 gives 2.5, which becomes 3. A PageSize of 0 makes the decimal division
            // throw.
            response.PageNumber = Math.Ceiling((decimal)response.ToCount / response.PageSize);
            return response;
        }

        /// <summary>
        /// 立库出库单列表（分页）
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public SRes<PtDocumentsResponse> GetPageDocumentsList(PtDocumentsRequest request)
        {
            SRes<PtDocumentsResponse> response = new SRes<PtDocumentsResponse>() { ResDataList = new List<PtDocumentsResponse>() };
            // The document type is required before any query runs; a null TypeCode returns at once
            // with no rows.
            if (request.TypeCode == null)
            {
                response.ResCode = ResponseStatusCodeEnum.单据类型不能为空.GetHashCode();
                response.ResMsg = "单据类型" + ResponseStatusCodeEnum.单据类型不能为空.GetDescription();
                return response;
            }
            (List<PtDocumentsResponse> ResDataList, int? ToCount) = _iptDataService.GetPageDocumentsList(request);
            response.ResDataList = ResDataList;
            response.ToCount = ToCount;
            response.PageIndex = request.PageIndex;
            response.PageSize = request.PageSize;
            // Rounded up in the same way as in GetDocumentDetailListByDocsNo, so 21 rows at
            // PageSize 20 gives 2 pages.
            response.PageNumber = Math.Ceiling((decimal)response.ToCount / response.PageSize);
            return response;
        }

        /// <summary>
        /// 立库立库手动任务出库
        /// </summary>
        /// <param name="request"></param>
        public string ManualTask(PtManualTaskRequest request)
        {
            SRes response = new();
            // An empty location list returns before any lookup or write.
            if (!request.Location.Any())
            {
                response.ResCode = ResponseStatusCodeEnum.货位为空.GetHashCode();
                response.ResMsg = "货位" + ResponseStatusCodeEnum.货位为空.GetDescription();
                return response.ToCamelCaseString();
            }

            try
            {
                // Each location is checked and then written in its own transaction, so locations
                // handled before a failing one keep their committed tasks and reservations.
                foreach (var item in request.Location)
                {
                    ptBaseWareLocation location = _baseWareLocationrepository.GetSingle(p => p.Code == item);
                    if (location == null)
                    {
                        response.ResCode = ResponseStatusCodeEnum.该货位不存在.GetHashCode();
                        response.ResMsg = item + ResponseStatusCodeEnum.该货位不存在.GetDescription();
                        return response.ToCamelCaseString();
                    }
                    // Only a location whose StateNum equals 有货 can be shipped. A location already
                    // set to 预约出库 by an earlier call is rejected here, so the same location cannot
                    // get a second task.
                    if (location.StateNum != LocationState.有货.GetHashCode())
                    {
                        response.ResCode = ResponseStatusCodeEnum.货位状态不满足出库条件.GetHashCode();
                        response.ResMsg = item + ResponseStatusCodeEnum.货位状态不满足出库条件.GetDescription() + "货位状态不满足出库条件";
                        return response.ToCamelCaseString();
                    }
                    // A location with IsStop set to 1 is treated as disabled and rejected even
                    // when it holds stock.
                    if (location.IsStop == 1)
                    {
                        response.ResCode = ResponseStatusCodeEnum.货位状态不满足出库条件.GetHashCode();
                        response.ResMsg = ResponseStatusCodeEnum.货位状态不满足出库条件.GetDescription() + item + "被禁用";
                        return response.ToCamelCaseString();
                    }

                    // Only inventory in 已入库 state on the location's pallet code qualifies, so a
                    // pallet already set to 待完成 falls into the null branch below.
                    ptBillInvnow stock = _ptbillInvnow.GetSingle(p => p.ContGrpBarCode == location.ContGrpBarCode && p.InvStateCode == InvState.已入库.ToString());
                    if (stock == null)
                    {
                        response.ResCode = ResponseStatusCodeEnum.未找到当前设备绑定的业务数据.GetHashCode();
                        response.ResMsg = ResponseStatusCodeEnum.未找到当前设备绑定的业务数据.GetDescription();
                        return response.ToCamelCaseString();
                    }
                    if (stock.InvStateCode != InvState.已入库.ToString())
                    {
                        response.ResCode = ResponseStatusCodeEnum.货位状态不满足出库条件.GetHashCode();
                        response.ResMsg = item + "组盘状态不是已入库";
                        return response.ToCamelCaseString();
                    }

                    //生成任务 保存组盘信息
                    ptWCS_TaskInfo info = new()
                    {
                        Status = TaskStatus.新建,
                        Type = TaskType.出库,
                        Priority = 0,
                        Device = "SRM" + location.Tunnel.ToString(),
                        SrmStation = request.EndPoint, //araTo 存入出库站台
                        AddrFrom = item,//取货点
                        BarCode = stock.ContGrpBarCode, //托盘码
                        StartTime = DateTime.Now,
                        AddTime = DateTime.Now,
                        EditTime = DateTime.Now,
                        AddWho = "wms",
                        WarehouseCode = location.WarehouseCode,
                        Enabled = true,
                        WorkBench = request.EndPoint,
                        AddrTo = request.EndPoint,
                        Floor = 2,//楼层
                        Tunnel = location.Tunnel.ToString(), //地址对应巷道
                        PalletType = (short)1,
                        Length = stock.LengthQty,
                        MaterialCode = stock.MatCode,
                        OutType = OutTypeEnum.入庫出庫站台,
                        BusType = request.BusType,// 物料类型：成品、半成品
                    };

                    // The task, its history copy, its detail row, the location state, the
                    // inventory state and the flow row commit together.
                    _db.BeginTran();
                    // InsertReturnEntity returns the stored task with its ID, and the detail row
                    // below needs that ID as ParentTaskCode.
                    ptWCS_TaskInfo newinfo = _ptwcsTaskinfo.InsertReturnEntity(info);
                    // A copy of the new task is mapped into the split history table, which
                    // PdaGroupStock later searches for unfinished tasks by barcode.
                    var ptwcsTaskold = _mapper.Map<ptWCS_TaskOld>(newinfo);
                    _ptwcsTaskold.InsertableSplitTable(ptwcsTaskold);
                    ptWCS_TaskDtl param = new()
                    {
                        ID = Guid.NewGuid(),
                        CurPoint = item,
                        AddTime = DateTime.Now,
                        AddWho = "wms",
                        Enabled = true,
                        ParentTaskCode = newinfo.ID,
                        Desc = newinfo.OutType.ToString()
                    };
                    _ptwcsTaskdtl.InsertableSplitTable(param);

                    // The location moves to 预约出库, which also makes the StateNum check above refuse
                    // it on later calls.
                    _baseWareLocationrepository.UpdateSetColumnsTrue(p => new ptBaseWareLocation
                    {
                        StateNum = LocationState.预约出库.GetHashCode(),
                        EditTime = DateTime.Now
                    },
                    p => p.Code == item);

                    //更新库存状态
                    _ptbillInvnow.UpdateSetColumnsTrue(p => new ptBillInvnow
                    {
                        InvStateCode = InvState.待完成.ToString(),// 改成待完成
                        EditTime = DateTime.Now
                    },
                    p => p.ContGrpBarCode == stock.ContGrpBarCode);

                    // The flow row is mapped from the inventory as it was loaded, then gets a new
                    // Id and the 待完成 state, so it records the state after this change.
                    ptBillInvFlow entity = _mapper.Map<ptBillInvFlow>(stock);
                    entity.Id = IdFactory.NewId();
                    entity.InvStateCode = InvState.待完成.ToString();
                    entity.EditTime = DateTime.Now;
                    _ptBillInvFlow.Insert(entity);
                    _db.CommitTran();
                }
            }
            catch (Exception ex)
            {
                // Only the transaction of the location being processed is rolled back; earlier
                // locations stay committed.
                _db.RollbackTran();
                _logger.LogInformation("出库异常：" + ex.Message);
                response.ResCode = ResponseStatusCodeEnum.接口异常.GetHashCode();
                response.ResMsg = ResponseStatusCodeEnum.接口异常.GetDescription();
                return response.ToCamelCaseString();
            }
            return response.ToCamelCaseString();
        }

        /// <summary>
        /// 立体库初始化
        /// </summary>
        public SRes WareCellInit(int row, int col, int deot, int rowcount, int tun)
        {
            SRes response = new();
            // Rows are numbered from rowcount. When row is 2 the first row gets shelf "8L" and the
            // second "8R"; any other row count gives every row shelf "8".
            for (int r = 0; r < row; r++)
            {
                string shelf = "8";
                if (row == 2)
                {
                    if (r == 0)
                    {
                        shelf += "L";
                    }
                    else
                    {
                        shelf += "R";
                    }
                }
                // deot is used as the layer count. With row=2, col=3, deot=2, rowcount=5, the cell
                // in row 5, column 2, layer 1 gets Code "5-2-1-8L-01" and Sort 0*3+2=2, and column
                // 3 of layer 2 gets Sort 1*3+3=6.
                for (int l = 0; l < deot; l++)
                {
                    for (int i = 0; i < col; i++)
                    {
                        // Every generated cell starts with StateNum 1, no pallet bound, depth 1
                        // and IsStop 0, and the warehouse and area IDs are the same for every
                        // cell.
                        ptBaseWareLocation cellINfo = new()
                        {
                            Code = (rowcount + r).ToString() + "-" + (i + 1).ToString() + "-" + (l + 1).ToString() + "-" + shelf + "-" + "01",
                            Tunnel = tun,
                            IsStop = 0,
                            Name = (rowcount + r).ToString() + "行" + (i + 1).ToString() + "列" + (l + 1).ToString() + "层" + shelf + "货架" + 1.ToString() + "深度",
                            WarehouseId = 1685164446336552960,
                            WarehouseCode = "pthouse",
                            WareAreaId = 1685164446352102710,
                            StateNum = 1,
                            TypeNum = 1,
                            Size = 1,
                            Row = rowcount + r,
                            Col = i + 1,
                            Layer = l + 1,
                            Depth = 1,
                            SCRel = "",
                            ContGrpId = 0,
                            ContGrpBarCode = "",
                            AddWho = "wms",
                            EditWho = "wms",
                            Shelf = shelf,
                            Sort = l * col + (i + 1)
                        };
                        // Each cell is inserted on its own with no transaction, so a failure
                        // partway leaves the cells already inserted in place.
                        _baseWareLocationrepository.Insert(cellINfo);
                    }
                }
            }
            // The response carries no status or data and does not report how many cells were
            // created.
            return response;
        }

        /// <summary>
        /// pda立体库组盘
        /// </summary>
        public string PdaGroupStock(PtGroupInTaskRequest request)
        {
            SRes response = new();
            // An empty RFID list returns before any lookup or write.
            if (!request.RFIDBarCode.Any())
            {
                response.ResCode = ResponseStatusCodeEnum.物料编码为空.GetHashCode();
                response.ResMsg = "RFID" + ResponseStatusCodeEnum.物料编码为空.GetDescription();
                return response.ToCamelCaseString();
            }

            foreach (var item in request.RFIDBarCode)
            {
                //check库存托盘信息
                ptBaseContainer cont = _ptbaseContInfo.GetSingle(p => p.ContBarCode == item);
                // When no container record exists for this code, InsertContInfo is called, and a
                // false result stops the whole batch.
                if (cont == null)
                {
                    var boolean = InsertContInfo(item);
                    if (!boolean)
                    {
                        response.ResCode = ResponseStatusCodeEnum.货位状态不满足出库条件.GetHashCode();
                        response.ResMsg = "同步" + ResponseStatusCodeEnum.货位状态不满足出库条件.GetDescription();
                        return response.ToCamelCaseString();
                    }
                }

                // The container is read again so that a record created just above is the one used
                // for the inventory row.
                cont = _ptbaseContInfo.GetSingle(p => p.ContBarCode == item);
                var stock = _ptbillInvnow.GetSingle(p => p.ContGrpBarCode == item);
                // A pallet that already has inventory under this code cannot be grouped a second
                // time.
                if (stock != null)
                {
                    response.ResCode = ResponseStatusCodeEnum.当前托盘已组盘.GetHashCode();
                    response.ResMsg = item + ResponseStatusCodeEnum.当前托盘已组盘.GetDescription();
                    return response.ToCamelCaseString();
                }
                // Unfinished tasks for this barcode are searched in the split history table, and
                // only the first table given to the SplitTable selector is queried.
                var task = _ptwcsTaskold.AsQueryable().Where(p => p.BarCode == item && p.Status < TaskStatus.已完成).SplitTable(p => p.Take(1)).First();
                if(task != null)
                {
                    response.ResCode = ResponseStatusCodeEnum.当前托盘存在未完成入库任务.GetHashCode();
                    response.ResMsg = item + ResponseStatusCodeEnum.当前托盘存在未完成入库任务.GetDescription();
                    return response.ToCamelCaseString();
                }

                try
                {
                    // The RFID code is used as the group, box, inventory, RFID and goods barcode,
                    // and the quantities come straight from the container record. The row starts
                    // as 未入库 and 未锁定, with no documents attached.
                    ptBillInvnow param = new()
                    {
                        ContGrpId = GetId(),
                        ContGrpBarCode = item,
                        BoxBarCode = item,
                        InvStateCode = InvState.未入库.ToString(),
                        InvBarCode = item,
                        ExecStateCode = InvLockState.未锁定.ToString(),
                        InDocsNo = "",
                        InDocsRowNo = "",
                        WarehouseId = cont.WarehouseId,
                        TolWQty = cont.WidthQty,
                        NetWQty = cont.LengthQty,
                        TareWQty = cont.WeightQty,
                        LengthQty = cont.LengthQty,
                        RFIDBarCode = item,
                        SolderQty = cont.HighQty,
                        ExecDocsNo = "",
                        ExecDocsRowNo = "",
                        ExecDocsTypeCode = "",
                        HWBarCode = item,  //货物码
                        InvInOut = 1,  //入库
                        ExecWho = "人工组盘",
                        Size = 1
                    };
                    _db.BeginTran();
                    // A flow row is written only when the inventory insert reports success, and
                    // both are committed together.
                    if (_ptbillInvnow.Insert(param))
                    {
                        //插入流水
                        ptBillInvFlow flow = _mapper.Map<ptBillInvFlow>(param);
                        _ptBillInvFlow.Insert(flow);
                    }
                    _db.CommitTran();

                }
                catch (Exception ie)
                {
                    // Only this item's transaction is rolled back, so pallets grouped earlier in
                    // the loop stay committed.
                    _db.RollbackTran();
                    _logger.LogInformation("组盘异常：" + item + ie.Message);
                    response.ResCode = ResponseStatusCodeEnum.接口异常.GetHashCode();
                    response.ResMsg = item + ResponseStatusCodeEnum.接口异常.GetDescription();
                    return response.ToCamelCaseString();
                }

            }
            // Reaching this line means every RFID in the list was grouped.
            return response.ToCamelCaseString();
        }
    }
}
