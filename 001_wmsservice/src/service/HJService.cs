/*
 * Manual maintenance operations over warehouse stock and storage cells, each returning an SRes
 * whose code and message keep their defaults on success and are set from ResponseStatusCodeEnum at
 * the first failed check. Stock-state changes and data patches run their writes inside one
 * transaction on _db. As a result, the current-stock table (BillInvnow), the flow history
 * (BillInvflow), the cell table and, for one container type, the push table change together or not
 * at all. Each write to current stock is paired with a new flow row that copies the stored values
 * under a fresh Id from GetId.
 */
using AutoMapper;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using SqlSugar;
using System;
using System.Linq;
using wms.dataservice;
using wms.dto;
using wms.dto.request;
using wms.dto.request.hj;
using wms.dto.response;
using wms.dto.response.hj;
using wms.service.IService;
using wms.sqlsugar;
using wms.sqlsugar.model.hj;
using wms.util;
using wms.util.Ext.EnumExt;
using WCS.Entity.hj;

namespace wms.service.Service
{
    public partial class HJService : IHJService
    {
        /// <summary>
        /// Maps the numeric request.State onto one of four InvState members and stores that
        /// member's name, not its number, in InvStateCode. Any other value returns 状态字典不正确 before
        /// the database is touched. For example, passing InvState.Store's underlying value writes
        /// the text "Store".
        /// </summary>
        public SRes UpdateStockState(DetailCodeRequestdto request)
        {
            SRes res = new SRes();
            // The lookup is by container barcode, and the row found here is used only to confirm
            // existence and to key the update.
            var stock = _billInvnowrepository.GetSingle(p => p.ContGrpBarCode == request.Code);
            if (stock == null)
            {
                res.ResCode = ResponseStatusCodeEnum.未找到库存包装.GetHashCode();
                res.ResMsg = ResponseStatusCodeEnum.未找到库存包装.GetDescription();
                return res;
            }
            string status = "";
            if (request.State == InvState.PreServed.GetHashCode())
            {
                status = InvState.PreServed.ToString();
            }
            else if (request.State == InvState.Store.GetHashCode())
            {
                status = InvState.Store.ToString();
            }
            else if (request.State == InvState.OutStore.GetHashCode())
            {
                status = InvState.OutStore.ToString();
            }
            else if (request.State == InvState.BackIn.GetHashCode())
            {
                status = InvState.BackIn.ToString();
            }
            else
            {
                res.ResCode = ResponseStatusCodeEnum.状态字典不正确.GetHashCode();
                res.ResMsg = "状态" + ResponseStatusCodeEnum.状态字典不正确.GetDescription();
                return res;
            }

            try
            {
                _db.BeginTran();
                // UpdateSetColumnsTrue changes only InvStateCode and EditTime for rows with that
                // barcode. A false result means nothing was updated, so the transaction is rolled
                // back and 未调整数据 is returned.
                var result = _billInvnowrepository.UpdateSetColumnsTrue(p => new BillInvnow { InvStateCode = status, EditTime = System.DateTime.Now }, p => p.ContGrpBarCode == stock.ContGrpBarCode);
                if (!result)
                {
                    _db.RollbackTran();
                    res.ResCode = ResponseStatusCodeEnum.未调整数据.GetHashCode();
                    res.ResMsg = ResponseStatusCodeEnum.未调整数据.GetDescription();
                    return res;
                }
                // Re-reads the row after the update so the flow record carries the new state. The
                // Id and times are overwritten only on this in-memory copy, which gives the flow
                // row its own key; the stock row itself is not saved again.
                BillInvnow stock1 = _billInvnowrepository.GetSingle(p => p.ContGrpBarCode == request.Code);
                stock1.Id = GetId();
                stock1.AddTime = System.DateTime.Now;
                stock1.EditTime = System.DateTime.Now;
                _billInvflow.Insert(_mapper.Map<BillInvflow>(stock1));
                _db.CommitTran();
            }
            catch (System.Exception ex)
            {
                // Any exception, including one from the flow insert, also undoes the state change,
                // and the exception text is appended to the message.
                _db.RollbackTran();
                res.ResCode = ResponseStatusCodeEnum.未调整数据.GetHashCode();
                res.ResMsg = ResponseStatusCodeEnum.未调整数据.GetDescription() + ex.Message;
                return res;
            }
            return res;
        }

        /// <summary>
        /// The state number is written to the cell as given, outside any transaction; only a
        /// missing cell code produces an error result.
        /// </summary>
        public SRes UpdateCellState(DetailCodeRequestdto request)
        {
            SRes res = new SRes();
            var Location = _basewarecellrepository.GetSingle(p => p.Code == request.Code);
            if (Location == null)
            {
                res.ResCode = ResponseStatusCodeEnum.未找到货位信息.GetHashCode();
                res.ResMsg = ResponseStatusCodeEnum.未找到货位信息.GetDescription();
                return res;
            }
            _basewarecellrepository.UpdateSetColumnsTrue(p => new BaseWarecell { StateNum = request.State, EditTime = System.DateTime.Now }, p => p.Code == request.Code);
            return res;
        }

        public SRes DataSwapCell(DataSwapCellRequest request)
        {
            SRes res = new SRes();
            var statEquipCell = _basewarecellrepository.GetSingle(p => p.Code == request.StatEquip);
            return res;
        }

        /// <summary>
        /// Rebuilds a current-stock record from history. The barcode must have no BillInvnow row
        /// and must have a flow row, and the target cell must exist and be Empty. Each failed check
        /// returns early without writes.
        /// </summary>
        public SRes DataBasePatch(DetailCodeRequest request)
        {
            SRes res = new SRes();
            var stock = _billInvnowrepository.GetSingle(p => p.ContGrpBarCode == request.Code);
            if (stock != null)
            {
                res.ResCode = ResponseStatusCodeEnum.未调整数据.GetHashCode();
                res.ResMsg = request.Code + "存在组盘信息，不允许补数据";
                return res;
            }
            // The most recently edited flow row for the barcode supplies all restored values.
            var flow = _billInvflow.AsQueryable().Where(p => p.ContGrpBarCode == request.Code).OrderByDescending(p => p.EditTime).First();
            if (flow == null)
            {
                res.ResCode = ResponseStatusCodeEnum.未调整数据.GetHashCode();
                res.ResMsg = request.Code + "不存在流水信息，不允许补数据";
                return res;
            }
            var cell = _basewarecellrepository.GetSingle(p => p.Code == request.Cell);
            if (cell == null)
            {
                res.ResCode = ResponseStatusCodeEnum.未找到货位信息.GetHashCode();
                res.ResMsg = request.Cell + ResponseStatusCodeEnum.未找到货位信息.GetDescription();
                return res;
            }
            if (cell.StateNum != LocationState.Empty.GetHashCode())
            {
                res.ResCode = ResponseStatusCodeEnum.未调整数据.GetHashCode();
                res.ResMsg = request.Cell + "货位状态不是空货位，不允许补数据";
                return res;
            }

            try
            {
                // HJSmall containers also get a push record; other container types only get the
                // stock, flow and cell writes.
                if (flow.ContGrpType == ContGrpType.HJSmall.GetHashCode())
                {
                    // The same flow object becomes both the new stock row (through the mapper) and
                    // a new flow row. Before either insert, it is set to Store, given a fresh Id
                    // and timestamps, and placed at the target cell's row, column and layer.
                    flow.InvStateCode = InvState.Store.ToString();
                    flow.Id = GetId();
                    flow.AddTime = System.DateTime.Now;
                    flow.EditTime = System.DateTime.Now;

                    flow.PutRow = cell.Row;
                    flow.PutCol = cell.Col;
                    flow.PutLayer = cell.Layer;


                    flow.AddWho = "wms";
                    flow.EditWho = "wms";
                    flow.Memo = "手动补数据";
                    // IsBack takes precedence over IsSurplus: a flow with both set is pushed as
                    // Back, and one with neither set is pushed as Normal.
                    var type = FackbeekType.Normal.ToString();
                    if (flow.IsBack)
                        type = FackbeekType.Back.ToString();
                    else if (flow.IsSurplus)
                        type = FackbeekType.OverFull.ToString();
                    // Only the first three dash-separated parts of the cell code are sent, so a
                    // code such as 1-2-3-1 becomes 1-2-3. A code with fewer than three parts
                    // throws, and the call returns 未调整数据 from the catch below.
                    var arr = cell.Code.Split('-');
                    // A new GUID per call gives each push record a distinct request number.
                    // WareCellId is left at 0 and the warehouse code is fixed.
                    var pushinfo = new BillPushinfo()
                    {
                        DocsNo = flow.ExecDocsNo,
                        TypeCode = type,
                        RFIDBarCode = flow.ContGrpBarCode,
                        HWBarCode = flow.ContGrpBarCode,
                        CLBarCode = flow.CLBarCode,
                        WarehouseId = flow.WarehouseId,
                        WarehouseCode = "hjhouse",
                        WareCellId = 0,
                        WareCellCode = arr[0] + "-" + arr[1] + "-" + arr[2],
                        MatId = flow.MatId,
                        MatCode = flow.MatCode,
                        MatName = flow.MatName,
                        TolWQty = flow.TolWQty,
                        NetWQty = flow.NetWQty,
                        TareWQty = flow.TareWQty,
                        ReqNo = System.Guid.NewGuid().ToString(),
                    };

                    _db.BeginTran();

                    _billInvnowrepository.Insert(_mapper.Map<BillInvnow>(flow));
                    _billInvflow.Insert(flow);
                    // Inside the same transaction as the inserts, the cell is marked Deposit,
                    // linked to the container barcode and group, and has its stop flag cleared.
                    _basewarecellrepository.UpdateSetColumnsTrue(p => new BaseWarecell { ContGrpBarCode = flow.ContGrpBarCode, ContGrpId = flow.ContGrpId, StateNum = LocationState.Deposit.GetHashCode(), IsStop = 0, EditTime = System.DateTime.Now }, p => p.Code == cell.Code);
                    _billPushinforepository.Insert(pushinfo);

                    _db.CommitTran();
                }
                else
                {
                    flow.InvStateCode = InvState.Store.ToString();
                    flow.Id = GetId();
                    flow.AddTime = System.DateTime.Now;
                    flow.EditTime = System.DateTime.Now;

                    flow.PutRow = cell.Row;
                    flow.PutCol = cell.Col;
                    flow.PutLayer = cell.Layer;

                    flow.AddWho = "wms";
                    flow.EditWho = "wms";
                    flow.Memo = "手动补数据";
                    var arr = cell.Code.Split('-');
                    _db.BeginTran();
                    _billInvnowrepository.Insert(_mapper.Map<BillInvnow>(flow));
                    _billInvflow.Insert(flow);
                    _basewarecellrepository.UpdateSetColumnsTrue(p => new BaseWarecell { ContGrpBarCode = flow.ContGrpBarCode, ContGrpId = flow.ContGrpId, StateNum = LocationState.Deposit.GetHashCode(), IsStop = 0, EditTime = System.DateTime.Now }, p => p.Code == cell.Code);
                    _db.CommitTran();
                }
            }
            catch (System.Exception)
            {
                // Rolls back and returns 未调整数据; unlike UpdateStockState, the exception text is not
                // included in the message.
                _db.RollbackTran();
                res.ResCode = ResponseStatusCodeEnum.未调整数据.GetHashCode();
                res.ResMsg = ResponseStatusCodeEnum.未调整数据.GetDescription();
                return res;
            }

            return res;
        }
    }
}
