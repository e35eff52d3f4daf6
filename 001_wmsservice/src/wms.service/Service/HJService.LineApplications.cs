/*
 * Serves line-side warehouse requests on the partial HJService. It picks the oldest in-stock empty
 * spool in a tunnel and queues its outbound task. It decides what WCS must do when an outbound
 * task's depth-2 cell is blocked by its depth-1 neighbour, and creates the move task for that
 * neighbour when needed. It routes wet-line requests into the shared stock-out and stock-in flows.
 * The empty-spool and move-task paths write cell state, inventory and task rows inside _db
 * transactions, rolling back and answering 系统异常 on any exception. AddWcsMoveTask chains ApplyLoc
 * and then CreateMoveWcsTask, and the cell states that CreateMoveWcsTask writes are what later
 * calls of AddWcsMoveTask read back.
 */
using System;
using System.Data;
using System.Linq;
using AutoMapper;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using SqlSugar;
using wms.dto;
using wms.dto.request.hj;
using wms.dto.response;
using wms.dto.response.hj;
using wms.service.IService;
using wms.sqlsugar;
using wms.sqlsugar.model;
using wms.sqlsugar.model.hj;
using wms.util.Check;
using wms.util.Ext;
using wms.util.Helper.RFIDXYVolDiff;
using WCS.Entity.hj;
namespace wms.service.Service;

public partial class HJService : IHJService
{
    /// <summary>
    /// 接收申请下架任务 (劈立机空轮下架接口)
    /// </summary>
    /// <param name="request"></param>
    /// <returns></returns>
    public ApplyStockOutTaskResponse ApplyEmptySpoolService(ApplyEmptySpoolRequest request)
    {   
        ApplyStockOutTaskResponse response = new ApplyStockOutTaskResponse();
        // Joins enabled cells in state 出库 in the requested tunnel to in-stock empty-spool
        // inventory by pallet barcode, then orders by OneInTime so the earliest stored spool comes
        // first; only the cell half of each pair is kept.
        var loclist = _basewarecellrepository.GetList(p => p.IsStop == 0 && p.StateNum ==  LocationState.出库.GetHashCode() &&  p.Tunnel == request.Tunnel).Join(_billInvnowrepository.GetList(p=> p.ContGrpType == ContGrpType.空线盘.GetHashCode() &&  p.InvStateCode == InvState.在库.ToString()),loc => loc.ContGrpBarCode,stock => stock.ContGrpBarCode,(loc,stock)=>new{loc,stock}).OrderBy(a=> a.stock.OneInTime).Select(a=> a.loc);
        if(loclist==null || !loclist.Any())
        {
            //没有空轮
            response.ResCode = (int)ResponseStatusCodeEnum.没有空轮;
            // With tunnel 3 the message starts "3巷道空轮", followed by the 没有空轮 description.
            response.ResMsg = string.Format("{0}巷道空轮",request.Tunnel.ToString()) + EnumExt.GetDescription(ResponseStatusCodeEnum.没有空轮);
            return response;
        }
        response.Tunnel = request.Tunnel.ToString();
        // The count covers every qualifying cell, including the one about to be reserved below.
        response.EmptyContCount = loclist.Count();
        //获取一个空轮
        var temploc = loclist.First();
        // If the oldest spool is at depth 2, a depth-1 candidate at the same shelf, column and
        // layer is taken instead. For example, if the oldest spool is at shelf 1, column 5, layer
        // 2, depth 2 and that position's depth-1 cell also holds a qualifying spool, the depth-1
        // spool goes out first. That cell must itself be in the candidate list, not merely exist.
        if(temploc.Depth ==2)
        {
            var dept1loc = loclist.Where(p => p.Col == temploc.Col && p.Layer == temploc.Layer && p.Shelf == temploc.Shelf  && p.Depth ==1 );
            if(dept1loc!=null && dept1loc.Any())
            {
                temploc = dept1loc.First();
            }
        }
        //根据托盘码获取一个库存信息
        var sotck = _billInvnowrepository.GetFirst(p => p.ContGrpBarCode == temploc.ContGrpBarCode && p.InvStateCode == InvState.在库.ToString());
        // The writes made here go in one transaction, so a throw at any step rolls back the cell
        // and inventory updates made before it.
        try
        {
            _db.BeginTran();
            //修改货位状态为出库中 
            _basewarecellrepository.UpdateModelColumns(p => new BaseWarecell { StateNum = LocationState.出库中.GetHashCode() }, p => p.Id == temploc.Id);
            //流水
            var invflow = _mapper.Map<BillInvflow>(sotck);
            // The flow row is a mapped copy of the stock row with its own new id and the 出库中
            // state, so it records this transition as a separate history entry.
            invflow.InvStateCode = InvState.出库中.ToString();
            invflow.AddTime = DateTime.Now;
            invflow.Id = IdFactory.NewId();
            _billInvflow.Insert(invflow);
            //修改库存表状态为出库中
            _billInvnowrepository.UpdateModelColumns(p => new BillInvnow { InvStateCode = InvState.出库中.ToString(), EditTime = DateTime.Now }, p => p.Id == sotck.Id);
            //创建出库任务
            CreateStockOutWcsTask(new CreateStockOutWcsTaskRequest { ContGrpBarCode = temploc.ContGrpBarCode, CellNo = temploc.Code, EquCode = request.OutEndPostion, Floor = 1, Qty = sotck.LengthQty, Tunnel = temploc.Tunnel.ToString(), WarehouseCode = temploc.WarehouseCode, MatCode = "01HJW800Empty", BusType = TaskBusType.空线盘下架});
            _db.CommitTran();
        }
        catch (Exception e)
        {
            //事务回滚
            _db.RollbackTran();
            // The response still carries Tunnel and EmptyContCount set earlier, alongside the 系统异常
            // code.
            _logger.LogInformation(e.ToString());
            response.ResCode = (int)ResponseStatusCodeEnum.系统异常;
            response.ResMsg = EnumExt.GetDescription(ResponseStatusCodeEnum.系统异常);
            return response;
        }
        return response;
    }

    /// <summary>
    /// 添加wcs移库任务
    /// </summary>
    /// <param name="reqEntity"></param>
    /// <returns></returns>
    public SRes<AddWcsMoveTaskResponse> AddWcsMoveTask(AddWcsMoveTaskRequest reqEntity)
    {
        // ResData starts as 不获取移库任务 with a blank cell, so any early return that leaves ResData
        // alone reports that outcome to WCS.
        SRes<AddWcsMoveTaskResponse> response = new SRes<AddWcsMoveTaskResponse> { ResData = new AddWcsMoveTaskResponse { ResType = (int)WcsContractWcsMoveTaskEnum.不获取移库任务, CellNo = "" } };
        //获取wcs任务
        var wcstask = _wcstaskoldrepository.AsQueryable().SplitTable(tabs => tabs.Take(3)).Where(p => p.ID == reqEntity.TaskNum).First();
        if(wcstask ==null)
        {
            //没有找到任务
            response.ResCode = (int)ResponseStatusCodeEnum.没有获取到任务;
            response.ResMsg = reqEntity.TaskNum.ToString() + EnumExt.GetDescription(ResponseStatusCodeEnum.没有获取到任务);
            return response;
        }
        //根据wcs任务中占用的货位进行找到它对应二个深度的货位
        var dept2Loc = _basewarecellrepository.GetFirst(p => p.Code == wcstask.AddrFrom && p.Depth ==2);
        // Only tasks whose source cell is a depth-2 cell are handled; any other source cell
        // answers 仓位有误.
        if(dept2Loc ==null)
        {
            response.ResCode = (int)ResponseStatusCodeEnum.仓位有误;
            response.ResMsg = "该任务所在货位不是二深货位";
            return response;
        }
        //获取二深货位对应一深货位
        var dept1Loc = _basewarecellrepository.GetFirst(p => p.Col == dept2Loc.Col && p.Layer == dept2Loc.Layer && p.Shelf == dept2Loc.Shelf  && p.Depth ==1 && p.IsStop ==0);

        // The partner cell shares shelf, column and layer with the depth-2 cell. A stopped partner
        // is treated the same as a missing one.
        if(dept1Loc==null)
        {
          response.ResCode = (int)ResponseStatusCodeEnum.仓位有误;
          response.ResMsg = dept2Loc.Code + "对应一深位货位被禁用或者不存在";
          return response;
        }
        //只有任务类型是下架的时候才能进行移库
        if (!(wcstask.Type == TaskType.下架任务))
        {
            // Here the 不获取移库任务 value is placed in ResCode, while ResData keeps its initial
            // ResType.
            response.ResCode =(int)WcsContractWcsMoveTaskEnum.不获取移库任务 ;
            response.ResMsg =  "只有出库任务才能调用此接口";
            return response;
        }
        // This default cell code is cleared or overwritten by the state branches below.
        response.ResData.CellNo = dept1Loc.Code;
        try
        {
            //一深位是空位
            if(dept1Loc.StateNum == LocationState.空位.GetHashCode())
            {
                // An empty depth-1 cell does not block the path, so no move is created and CellNo
                // is blanked.
                response.ResData.ResType = (int)WcsContractWcsMoveTaskEnum.锁定当前移库任务;
                response.ResData.CellNo = "";
                return response;
            }
            //一深位是出库状态 则
            if(dept1Loc.StateNum == LocationState.出库.GetHashCode())
            {
                // ResType is set before the checks below. A later failure therefore still returns
                // 返回占用任务 in ResData, but with 不获取移库任务 in ResCode and its own message.
                response.ResData.ResType = (int)WcsContractWcsMoveTaskEnum.返回占用任务;
                response.ResData.CellNo = dept1Loc.Code;
                //从出库状态改为出库中 进行移库处理  
                var stock = _billInvnowrepository.GetFirst(p => p.ContGrpBarCode == dept1Loc.ContGrpBarCode && p.InvStateCode == InvState.在库.ToString());
                
                if(stock ==null)
                {
                    response.ResCode = (int)WcsContractWcsMoveTaskEnum.不获取移库任务;
                    response.ResMsg = "一深位库存信息异常，没有查到库存信息";
                    return response;
                }

                //创建移库任务     
                //查找仓库信息
                var ware =  _basewarehouserepository.GetFirst(p => p.Code == wcstask.WarehouseCode);
                //调用申请仓位接口
                var endcell =   ApplyLoc(new ApplyLocRequest{IsMove =true, MaterialId = stock.MatId, MaterialCode= stock.MatCode, Size = stock.Size, TunnelNum = dept1Loc.Tunnel, WarehuoseId=  ware.Id});
                // ApplyLoc is asked for a move target in the depth-1 cell's tunnel. A blank CellNo
                // means no target was found, and ApplyLoc's message is passed back.
                if(string.IsNullOrEmpty(endcell.ResData.CellNo))
                {
                    response.ResCode = (int)WcsContractWcsMoveTaskEnum.不获取移库任务;
                    response.ResMsg = endcell.ResMsg;
                    return response;
                }
                // BusType is sent as the enum's description text. On success the depth-1 cell
                // becomes WCS移库锁定, which the branch below reports on later calls instead of
                // creating a second move.
                var moveTask = CreateMoveWcsTask(new CreateMoveWcsTaskRequest{ContGrpBarCode = dept1Loc.ContGrpBarCode, EndCellNo = endcell.ResData.CellNo, FromCellNo = dept1Loc.Code, Qty = stock.LengthQty, Tunnel = dept1Loc.Tunnel.ToString(), WarehouseCode = ware.Code, BusType = TaskBusType.WCS移库任务.GetDescription()});   
                if (moveTask.ResData == null)
                {
                    response.ResCode = (int)WcsContractWcsMoveTaskEnum.不获取移库任务;
                    response.ResMsg = moveTask.ResMsg;
                }
                return response;
            }
            //一深位是出库中
            if (dept1Loc.StateNum == LocationState.出库中.GetHashCode())
            {
                // The depth-1 pallet is already leaving, so WCS is told to wait on that cell and
                // nothing is created.
                response.ResData.ResType = (int)WcsContractWcsMoveTaskEnum.一深位出库中;
                response.ResData.CellNo = dept1Loc.Code;
                return response;

            }
            //一深位是移库中
            if (dept1Loc.StateNum == LocationState.WCS移库锁定.GetHashCode())
            {
                // An earlier call already created a move for this cell, so only the occupied cell
                // is reported.
                response.ResData.ResType = (int)WcsContractWcsMoveTaskEnum.返回占用任务;
                response.ResData.CellNo = dept1Loc.Code;
                return response;

            }
            // Every other state falls through here, including the states an inbound task leaves.
            response.ResCode = (int)WcsContractWcsMoveTaskEnum.不获取移库任务;
            response.ResMsg = "一深位有入库任务，优先执行入库任务";
            return response;
        }
        catch(Exception e)
        {
            // Covers throws from the warehouse lookup, ApplyLoc or CreateMoveWcsTask, logged with
            // the same fixed reply.
            response.ResCode = (int)WcsContractWcsMoveTaskEnum.不获取移库任务;
            response.ResMsg = EnumExt.GetDescription(WcsContractWcsMoveTaskEnum.不获取移库任务);
            _logger.LogInformation(e.ToString());
            return response;
        }
    }

    /// <summary>
    /// 创建移库任务
    /// </summary>
    /// <param name="reqDto"></param>
    /// <returns></returns>
    public SRes<WCS_TaskInfo> CreateMoveWcsTask(CreateMoveWcsTaskRequest reqDto)
    {
        SRes<WCS_TaskInfo> response = new SRes<WCS_TaskInfo>();
        // The device is "SRM" plus the tunnel text, so tunnel "2" gives "SRM2".
        var taskInfo = new WCS_TaskInfo
        {
            Type = TaskType.移库任务,
            Status = TaskStatus.新建,
            Priority = 0,
            Device = "SRM" + reqDto.Tunnel,
            SrmStation = "",
            AddrFrom = reqDto.FromCellNo,
            AddrTo = reqDto.EndCellNo,
            LastInteractionPoint = "",
            BarCode = reqDto.ContGrpBarCode,
            Floor = 0,
            Length = reqDto.Qty,
            AddTime = DateTime.Now,
            StartTime = DateTime.Now,
            DocID = 0,
            PalletType =1,
            ProdLine = 0,
            AddWho = "wms",
            Enabled = true,
            WorkBench = "",

            WarehouseCode = reqDto.WarehouseCode,
            Tunnel = reqDto.Tunnel,
            BusType = reqDto.BusType
        };
        //写入老任务表
        var taskOld = _mapper.Map<WCS_TaskOld>(taskInfo);
        try
        {
            _db.BeginTran();
            var _taskInfo = _taskrepository.InsertReturnEntity(taskInfo);
            // The copy mapped before the insert gets the id assigned by the live-task insert, so
            // the live and old task tables share one task id.
            taskOld.ID = _taskInfo.ID;
            _wcstaskoldrepository.InsertableSplitTable(taskOld);
            //写入任务详细表
            var wcsTaskDtlInfo = new WCS_TaskDtl()
            {   ID = Guid.NewGuid(),
                CurPoint = reqDto.FromCellNo,
                AddTime=DateTime.Now,
                AddWho="wms",
                Enabled=true,
                ParentTaskCode=_taskInfo.ID,
                Desc =reqDto.FromCellNo +"移库至"+ reqDto.EndCellNo
            };
            // The detail row links to the task through ParentTaskCode and starts at the source
            // cell.
            _taskdetailrepository.InsertableSplitTable(wcsTaskDtlInfo);
            //修改起始货位和目标货位状态为移库中
            _basewarecellrepository.UpdateModelColumns(p => new BaseWarecell { StateNum= LocationState.WCS移库锁定.GetHashCode(),EditTime=DateTime.Now }, p => p.Code == reqDto.FromCellNo);
            // Both source and destination cells are locked with WCS移库锁定. AddWcsMoveTask reads that
            // state to avoid a duplicate move, and it keeps the destination from being handed out
            // again.
            _basewarecellrepository.UpdateModelColumns(p => new BaseWarecell { StateNum = LocationState.WCS移库锁定.GetHashCode(), EditTime = DateTime.Now }, p => p.Code == reqDto.EndCellNo);
            _db.CommitTran();
            //返回值
            response.ResData = _taskInfo;
        }
        catch(Exception e)
        {
            // ResData stays null on failure, which AddWcsMoveTask reads as the move not being
            // created.
            _db.RollbackTran();
            response.ResCode = (int)ResponseStatusCodeEnum.系统异常;
            response.ResMsg = EnumExt.GetDescription(ResponseStatusCodeEnum.系统异常);
            _logger.LogInformation("保存任务异常：" + e.ToString());
            return response;
        }
        return response;
    }

    /// <summary>
    /// 铜线入库反馈报文
    /// </summary>
    /// <param name="ListInfo"></param>
    /// <returns></returns>
    public CopperLineStockInFeedBackResponse CopperLineStockInFeedBack(CopperLineStockInFeedBackRequest ListInfo)
    {
         //定义返回数据
        CopperLineStockInFeedBackResponse responsedata = new CopperLineStockInFeedBackResponse();
        return responsedata;
    }

    public RfidCheckDiffResponse RfidCheckDiffService(RfidCheckDiffRequest request)
    {
        //定义返回值
        RfidCheckDiffResponse reply = new RfidCheckDiffResponse();
  
        return reply;


    }

    /// <summary>
    /// 湿线补板其他出库申请
    /// </summary>
    /// <param name="reqDto"></param>
    /// <returns></returns>
    public SRes WetLinePickMaterApplyService(WetLinePickMaterApplyRequest reqDto)
    {
        //定义返回值
        SRes reply = new SRes();
        // An unknown warehouse code stops the request before any bill is generated.
        var ware = _basewarehouserepository.GetSingle(p => p.Code == reqDto.WareCode);
        if(ware == null)
        {
            reply.ResCode = (int)ResponseStatusCodeEnum.找不到仓库;
            reply.ResMsg = EnumExt.GetDescription(ResponseStatusCodeEnum.找不到仓库);
            return reply;
        }
        // A new bill number with prefix HJ02 is generated. A document row is written only if no
        // row has that number yet, and it stores the whole request as JSON.
        string docCode = GenerateBillCode("HJ02").ResData;
        //看是否存在单据 
        var doc = _billdocrepository.GetSingle(p => p.DocsNo == docCode);
        if(doc ==null)
        {
          doc = new BillDocsinfo {
              WarehouseId = ware.Id,
              ReqNo = "",
              DocsNo = docCode,
              TypeNum = (int)DocType.其他出库,
              StateNum = (int)DocState.待执行,
              JsonContent = JsonConvert.SerializeObject(reqDto),
              DownQty = 1,
              IsStop = 0,
              AddTime = DateTime.Now,
              AddWho = "wms"
          };
            //保存出库单
            if (_billdocrepository.Insert(doc) == false)
                {
                    //保存失败
                    reply.ResCode = (int)ResponseStatusCodeEnum.保存失败;
                    // A failed insert ends the request here. Otherwise the request goes on to
                    // ApplyStockOut, whether the document is new or already existed.
                    reply.ResMsg = EnumExt.GetDescription(ResponseStatusCodeEnum.保存失败);
                    return reply;
                }
        }
        //执行出库
        return ApplyStockOut(reqDto);
    }


    /// <summary>
    /// 湿线补板盘点完成回交验盘任务接口
    /// </summary>
    /// <param name="reqDto"></param>
    /// <returns></returns>
    public SRes WetLineBackInApplyService(WetLineBackInApplyRequest reqDto)
    {
       //调用正式库入库的逻辑 ，过滤湿线尾排单据类型
       var request = _mapper.Map<HjMaterialStockInRequest>(reqDto);
       // Floor is fixed at 2 after mapping, overriding any mapped value, and HjMaterialStockIn's
       // reply is returned unchanged.
       request.Floor = 2; 
          //定义返回值
        SRes reply = HjMaterialStockIn(request);
        return reply;
    }
}
