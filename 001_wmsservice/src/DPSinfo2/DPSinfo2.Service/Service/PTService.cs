/*
 * Picks a temporary storage cell for an inbound PT task and reports it in an SRes envelope whose
 * code and message start as success and are replaced on the first failed check. The task is read
 * first: outbound tasks are refused, and a preset target address is returned as is. Otherwise the
 * tunnel, warehouse and normal-state inventory for the task's barcode are checked in turn, and the
 * first matching empty cell is returned. The method only reads data; nothing here marks the chosen
 * cell as taken.
 */
using AutoMapper;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Snowflake.Core;
using SqlSugar;
using System;
using System.Linq;
using System.Transactions;
using wms.dto;
using wms.dto.request.pt.dto;
using wms.dto.response;
using wms.dto.response.pt;
using wms.service.IService;
using wms.sqlsugar;
using wms.sqlsugar.model.dps;
using wms.sqlsugar.model.pt;
using wms.util;
using wms.util.Ext;
using wms.util.Ext.DpsRule;
using static wms.dto.DpsEnumConst.EnumConst;
using wms.util.Ext.PtRule;

namespace wms.service.Service
{
    public partial class PTService: IPTService
    {
        /// <summary>
        /// 入库分配临时货位
        /// </summary>
        private SRes<PtApplyStockInLocResponse> ApplyStockInLocTemp(PtApplyStockInLocRequest reqEntity)
        {
            var rt = new SRes<PtApplyStockInLocResponse>
            {
                ResCode = ResponseStatusCodeEnum.Success.GetHashCode(),
                ResMsg = ResponseStatusCodeEnum.Success.GetDescription(),
                ResData = new PtApplyStockInLocResponse()
            };

           // SplitTable with Take(1) searches only the first split table SqlSugar lists, so a task
           // held in any other table is reported as not existing.
           var wcstask= _ptwcsTaskold.AsQueryable().Where(p => p.ID == reqEntity.TaskNum).SplitTable(tabs => tabs.Take(1)).First();
           
            if (wcstask == null)
            {
                rt.ResCode = ResponseStatusCodeEnum.WcsTaskNotExist.GetHashCode();
                rt.ResMsg = ResponseStatusCodeEnum.WcsTaskNotExist.GetDescription();
                return rt;
            }

            if (wcstask.Type == TaskType.Out)
            {
                rt.ResCode = ResponseStatusCodeEnum.WcsTaskIsIsnotOut.GetHashCode();
                rt.ResMsg = $"该任务是出库任务，不能分配货位；wms任务号{ wcstask.ID}";
                return rt;
            }

            ////如果有配置地址到这个地址直接给
            if (!string.IsNullOrEmpty(wcstask.AddrTo) && wcstask.AddrTo != "srm")
            {
                rt.ResData.TunnelNum = wcstask.Tunnel;
                rt.ResData.CellNo = wcstask.AddrTo;
                // AddrTo is read as row-column-layer, for example "3-12-5" gives Row 3, Colomn 12,
                // Layer 5.
                rt.ResData.Row = wcstask.AddrTo.Split('-')[0] != null ? int.Parse(wcstask.AddrTo.Split('-')[0]) : 0;
                rt.ResData.Colomn = wcstask.AddrTo.Split('-')[1] != null ? int.Parse(wcstask.AddrTo.Split('-')[1]) : 0;
                rt.ResData.Layer = wcstask.AddrTo.Split('-')[2] != null ? int.Parse(wcstask.AddrTo.Split('-')[2]) : 0;
                return rt;
            }
            // The tunnel is only needed from here on, since a preset address supplies its own.
            if (!(reqEntity.TunnelNum > 0))
            {
                rt.ResCode = ResponseStatusCodeEnum.CurrentRequestTunnelParamError.GetHashCode();
                rt.ResMsg = ResponseStatusCodeEnum.CurrentRequestTunnelParamError.GetDescription();
                return rt;
            }

            var warehouse = _baseWareHouserepository.GetFirst(p => p.Code == wcstask.WarehouseCode);

            if (warehouse == null)
            {
                rt.ResCode = ResponseStatusCodeEnum.WarehouseNotExist.GetHashCode();
                rt.ResMsg = ResponseStatusCodeEnum.WarehouseNotExist.GetDescription();
                return rt;
            }

            // The inventory row in normal state supplies the material and size used to match a
            // cell.
            var queryInv = _ptbillInvnow.GetFirst(p => p.HWBarCode == wcstask.BarCode && p.InvStateCode == InvState.Normal.ToString()) ;

            if (queryInv == null)
            {
                rt.ResCode = ResponseStatusCodeEnum.BillInvNotExist.GetHashCode();
                rt.ResMsg = ResponseStatusCodeEnum.BillInvNotExist.GetDescription();
                return rt;
            }

            var locell = new PtApplyLocRequest()
            {
                MaterialId = queryInv.MatId,
                MaterialCode = queryInv.MatCode,
                Size = queryInv.Size,
                TunnelNum = reqEntity.TunnelNum,
                WarehuoseId = warehouse.Id,
                IsMove = wcstask.Type == TaskType.Turnover ? true : false
            };

            // Candidate cells must be enabled, empty, of access type, and in the requested tunnel,
            // the task's warehouse and the inventory's size.
            var Locs = _baseWareLocationrepository.GetList(p => p.IsStop == 0 && p.StateNum == LocationState.Emply.GetHashCode()
                   && p.TypeNum == LocationType.Access.GetHashCode() && p.Tunnel == locell.TunnelNum
                   && p.WarehouseId == locell.WarehuoseId && p.Size == locell.Size);

            // A non-move inbound needs at least two free cells: with one free cell it fails here,
            // while a turnover task would still take that cell.
            if (!locell.IsMove && (Locs == null|| Locs.Count<2))
            {
                rt.ResCode = ResponseStatusCodeEnum.NotTemporaryLocation.GetHashCode();
                rt.ResMsg = ResponseStatusCodeEnum.NotTemporaryLocation.GetDescription();
                return rt;
            }

            if (!Locs.Any()||Locs == null)
            {
                rt.ResCode = ResponseStatusCodeEnum.NotTemporaryLocation.GetHashCode();
                rt.ResMsg = ResponseStatusCodeEnum.NotTemporaryLocation.GetDescription();
                return rt;
            }

            // The query sets no order, so "first" is whatever order the repository returns.
            var loc = Locs.First();

            rt.ResData.TunnelNum = loc.Tunnel.ToString();
            rt.ResData.CellNo = loc.Code;
            rt.ResData.Row = loc.Row;
            rt.ResData.Colomn = loc.Col;
            rt.ResData.Layer = loc.Layer;
            return rt;
        }
    }
}
