/*
 * Picks one shelved pallet for a product stock-out request, locks it and creates its outbound WCS
 * task, and separately builds export column lists from a DTO type's properties. ApplyStockOut
 * narrows candidate stock with the request's optional filters and chooses the least-loaded enabled
 * tunnel. It takes the oldest pallet there, or the depth-1 pallet in front of a depth-2 pick. It
 * then writes the cell lock, stock lock, flow record and task inside one `_db` transaction.
 * Exportrow is independent and only uses reflection plus `_mapper`.
 */
using AutoMapper;
using Microsoft.Extensions.Logging;
using SqlSugar;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using WCS.Entity.hj;
using wms.dataservice.Enums;
using wms.dto;
using wms.dto.request;
using wms.dto.request.hj;
using wms.dto.request.hj.dto;
using wms.dto.response;
using wms.service.IService;
using wms.sqlsugar;
using wms.sqlsugar.model;
using wms.sqlsugar.model.hj;
using wms.util.Check;
using wms.util.Ext;
using wms.util.FileHeper;

namespace wms.service.Service
{
    public partial class HJService : IHJService
    {
        /// <summary>
        /// 生成出库工单
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public SRes ApplyStockOut(WetLinePickMaterApplyRequest request)
        {
            var i = new SRes();
            // Candidates are cells that are not stopped and hold goods, joined on pallet barcode
            // to pallet-type stock that is shelved and pending, ordered oldest ProductTime first.
            var Join = (from loc in _basewarecellrepository.GetList(p =>p.IsStop==0&& p.StateNum == LocationState.有货.GetHashCode())
                        join stock in _billInvnowrepository.GetList(p => p.ContGrpType == ContGrpType.托盘.GetHashCode() && p.InvStateCode == InvState.上架.ToString() && p.ExecStateCode == InvLockState.待处理.ToString())
                        on loc.ContGrpBarCode equals stock.ContGrpBarCode
                        select new { loc, stock }).OrderBy(a => a.stock.ProductTime);
            var joins = Join.Select(a => new { a.stock.MatCode, a.stock.InvBarCode,a.stock.RFIDBarCode,a.stock.IsFast,a.stock.Grade,a.stock.IsSurplus,a.stock.IsRework, a.stock.InvStateCode, a.stock.ProductTime, a.loc.Col, a.loc.Layer, a.loc.Shelf, a.loc.Depth, a.loc.Code, a.loc.Tunnel, a.loc.WarehouseCode, a.loc.ContGrpBarCode, a.loc.Id, a.loc.StateNum });
            // Each filter applies only when its request field is non-empty. A bool field holding
            // anything other than true or false (case-insensitive) makes bool.Parse throw before
            // the try block, so no error response is built for it.
            if (!string.IsNullOrEmpty(request.MatCode))
            {
                joins = joins.Where(p=> p.MatCode==request.MatCode);
            }
            if (!string.IsNullOrEmpty(request.MatBarCode))
            {
                joins = joins.Where(p => p.InvBarCode == request.MatBarCode);
            }
            if (!string.IsNullOrEmpty(request.RFID))
            {
                joins = joins.Where(p => p.RFIDBarCode == request.RFID);
            }if (!string.IsNullOrEmpty(request.IsFast))
            {
                joins = joins.Where(p => p.IsFast ==bool.Parse(request.IsFast));
            }
            if (!string.IsNullOrEmpty(request.Grade))
            {
                joins = joins.Where(p => p.Grade == request.Grade);
            }
            if (!string.IsNullOrEmpty(request.IsSurplus))
            {
                joins = joins.Where(p => p.IsSurplus ==bool.Parse(request.IsSurplus));
            }
            if (!string.IsNullOrEmpty(request.IsRework))
            {
                joins = joins.Where(p => p.IsRework == bool.Parse(request.IsRework));
            }
            // The query is never null here; an empty result, from no stock or over-narrow filters,
            // returns the parameter-error code prefixed with "MatCode|MatBarCode".
            if (joins==null||!joins.Any())
            {
                i.ResCode = ResponseStatusCodeEnum.请求参数有误.GetHashCode();
                i.ResMsg = $"{request.MatCode}|{request.MatBarCode}" + ResponseStatusCodeEnum.请求参数有误.GetDescription();
                return i;
            }
            // Live product outbound tasks, those below the deleted status, are read only from the
            // split table chosen by Take(1) and then counted per tunnel as current load.
            var tunneltask = _wcstaskoldrepository.AsQueryable().Where(p => p.Type == TaskType.出库 && (int)p.Status < (int)TaskStatusBus.已删除 && p.BusType == TaskBusType.产品出库.GetDescription()).SplitTable(p => p.Take(1)).ToList();
            var taskunm = tunneltask.GroupBy(p => p.Tunnel).Select(taskunm => new TunnelCountTemp()
            {
                Tunnel = taskunm.Key,
                Count = taskunm.Count()
            }).ToList();
            //状态
            var sysconfig = _sysconfigrepository.AsQueryable().Where(p => p.SType == "OutStop" && string.IsNullOrEmpty(p.SContent)).ToList();
            // Only OutStop config rows with empty SContent count as open; their Default1 holds a
            // tunnel number, and with no such row nothing can go out.
            if (sysconfig == null || !sysconfig.Any())
            {
                i.ResCode = ResponseStatusCodeEnum.没有可用货道.GetHashCode();
                i.ResMsg = request.MatCode + "没有可用巷道";
                return i;
            }
            // Tunnels 1–3 with no live task get a zero count, so idle tunnels are ranked first
            // instead of being missed.
            var taskno = new List<string> { "1", "2", "3" };
            foreach (var item in taskno)
            {
                if (!taskunm.Where(p => p.Tunnel == item).Any())
                {
                    taskunm.Add(new TunnelCountTemp { Tunnel = item, Count = 0 });
                }

            }
            var taskunmgroup = taskunm.OrderBy(p => p.Count);
            var tempjoins = joins;
            // Tunnels are tried from lowest load up, skipping closed ones, and the first with
            // matching stock wins. Example: loads {1:3, 2:0, 3:1} with only 1 and 3 open gives
            // order 2,3,1; 2 is skipped, and 3 is used if it holds stock. If every tunnel is
            // skipped, tempjoins keeps the unfiltered set.
            foreach (var item in taskunmgroup)
            {
                if (!sysconfig.Where(p => p.Default1 == item.Tunnel).Any())
                {
                    continue;
                }
                tempjoins = joins.Where(p => p.Tunnel == int.Parse(item.Tunnel));
                if (tempjoins != null && tempjoins.Any())
                {
                    break;
                }
            }
            // Reached when the last tunnel tried held no matching stock.
            if (tempjoins == null || !tempjoins.Any())
            {
                i.ResCode = ResponseStatusCodeEnum.请求参数有误.GetHashCode();
                i.ResMsg = $"{request.MatCode}|{request.MatBarCode}" + ResponseStatusCodeEnum.请求参数有误.GetDescription();
                return i;
            }   
            var hjstockoutTemp = tempjoins.OrderBy(p => p.ProductTime).First();
            // For a depth-2 pick, the filtered set is searched for a shelved depth-1 pallet at the
            // same column, layer and shelf. If one exists, it is taken out instead.
            if (hjstockoutTemp.Depth==2 && hjstockoutTemp.InvStateCode == InvState.上架.ToString())
            {
                var frontstock = joins.Where(p => p.Col == hjstockoutTemp.Col && p.Layer == hjstockoutTemp.Layer && p.Shelf == hjstockoutTemp.Shelf && p.InvStateCode == InvState.上架.ToString() && p.Depth == (hjstockoutTemp.Depth-1));
                if (frontstock != null && frontstock.Any())hjstockoutTemp =frontstock.First();
            }
            // Tunnels 1, 2 and 3 map to fixed equipment codes; any other tunnel leaves the code
            // empty.
            var equCode = "";
            if (hjstockoutTemp.Tunnel == 1)
            {
                equCode = "1022";
            }
            else if (hjstockoutTemp.Tunnel == 2)
            {
                equCode = "1024";
            }if (hjstockoutTemp.Tunnel == 3)
            {
                equCode = "1026";
            }


            // The full stock row is reloaded by pallet barcode, because the projection lacks Id,
            // LengthQty and the fields copied into the flow record.
            var sotck = _billInvnowrepository.GetFirst(p => p.ContGrpBarCode == hjstockoutTemp.ContGrpBarCode && p.InvStateCode == InvState.上架.ToString());
            try
            {
                // Cell lock, stock lock, flow insert and task creation commit together. Any
                // exception rolls all of them back, is logged, and returns the execution-error
                // code.
                _db.BeginTran();
                
                _basewarecellrepository.UpdateModelColumns(p => new BaseWarecell() { StateNum = LocationState.出库锁.GetHashCode() }, p => p.Id == hjstockoutTemp.Id);
                _billInvnowrepository.UpdateModelColumns(p => new BillInvnow()
                {
                    InvStateCode = InvState.出库锁.ToString(),
                    EditTime = DateTime.Now
                }, p => p.Id == sotck.Id);

                // The flow record is a mapped copy of the stock row with the locked state, current
                // time and a fresh Id.
                var invflow = _mapper.Map<BillInvflow>(sotck);
                invflow.InvStateCode = InvState.出库锁.ToString();
                invflow.AddTime = DateTime.Now;
                invflow.Id = IdFactory.NewId();
                _billInvflow.Insert(invflow);
                // Floor is fixed at 2 and Qty comes from the stock row. Material, barcode and flag
                // fields come from the request, not from the chosen pallet, with empty flags sent
                // as false.
                CreateStockOutWcsTask(new CreateStockOutWcsTaskRequest()
                {
                    ContGrpBarCode = hjstockoutTemp.ContGrpBarCode,
                    CellNo = hjstockoutTemp.Code,
                    EquCode = equCode,
                    Floor = 2,
                    Qty = sotck.LengthQty,
                    Tunnel = hjstockoutTemp.Tunnel.ToString(),
                    WarehouseCode = hjstockoutTemp.WarehouseCode,
                    WorkBench = request.WbCode,
                    MatCode=request.MatCode,
                    InvBarCode=request.MatBarCode,
                    IsFast = !string.IsNullOrEmpty(request.IsFast)?bool.Parse(request.IsFast):false,
                    Grade=request.Grade,
                    IsSurplus = !string.IsNullOrEmpty(request.IsSurplus) ? bool.Parse(request.IsSurplus) : false,
                    IsRework = !string.IsNullOrEmpty(request.IsRework) ? bool.Parse(request.IsRework) : false,
                    BusType = TaskBusType.产品出库,
                }); _db.CommitTran();
            }
            catch (Exception ex)
            {
                _db.RollbackTran();
                _logger.LogInformation(ex.ToString());
                i.ResCode = ResponseStatusCodeEnum.执行异常.GetHashCode();
                i.ResMsg = ResponseStatusCodeEnum.执行异常.GetDescription();
                return i;
            }
            // On success the response is returned as constructed, with no code or message set
            // here.
            return i;
        }

        /// <summary>
        /// Thin wrapper over IdFactory.NewId.
        /// </summary>
        private long GetId()
        {
            var id = IdFactory.NewId();
            return id;
        }

        




        public List<ExportModel> Exportrow(string code)
        {
            List<ExportModel> exportModel = new List<ExportModel>();
            
            // The type is found by simple name inside the wms.dto assembly. An unknown code makes
            // FirstOrDefault return null, so GetProperties throws.
            var typename = Assembly.Load("wms.dto").GetTypes().Where(p => p.FullName.Contains("wms.dto") && p.Name == code);
            var props = typename.FirstOrDefault().GetProperties(BindingFlags.Instance | BindingFlags.Public);
            if (props.Any())
            {
               
                ExportModel export = new ExportModel();
                foreach (var item in props)
                {
                    // Id, Status and any property ending in Who or Time are left out. For example,
                    // AddTime is skipped while MatCode is kept.
                    if (item.Name == "Id" || item.Name.EndsWith("Who") || item.Name == "Status" || item.Name.EndsWith("Time"))
                        continue;
                    // Each kept property needs a DescriptionAttribute, otherwise the cast yields
                    // null and reading Description throws.
                    export.Title = ((DescriptionAttribute)item.GetCustomAttribute(typeof(DescriptionAttribute))).Description;
                    export.Code = item.Name;
                    // The single export instance is overwritten on every pass, so each entry is a
                    // fresh copy made by the mapper rather than the shared object.
                    exportModel.Add(_mapper.Map<ExportModel>(export));
                }
            }
            return exportModel;
        }
    }
}
