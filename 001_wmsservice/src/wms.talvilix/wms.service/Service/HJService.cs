/*
 * Ranks the tunnels of the warehouse that holds a given task and returns them as a comma-separated
 * string in SRes.ResData. The method first looks the task up and counts unfinished type-1 tasks
 * per tunnel. It then orders tunnels by the share of occupied cells that fit the task's height,
 * and moves a tunnel back when it has more than five tasks over its neighbour. Finally it keeps
 * only tunnels whose free fitting cells exceed their pending type-1 tasks, removes tunnels named
 * in InStop config rows, and narrows the result to Memo1 when that tunnel remains. Each stage
 * re-splits ResData, so the stages must run in this order.
 */
using AutoMapper;
using Microsoft.Extensions.Logging;
using Snowflake.Core;
using SqlSugar;
using System;
using System.Collections.Generic;
using System.Linq;
using wms.dataservice;
using wms.dto ;
using wms.dto.request;
using wms.dto.response;
using wms.dto.Zhb;
using wms.service.IService;
using wms.sqlsugar;
using wms.sqlsugar.model;
using wms.sqlsugar.model.dbWms;
using wms.sqlsugar.model.hj ;
using wms.util;
using wms.util.Ext;
using WCS.Entity.hj;

namespace wms.service.Service
{
    public partial class HJService : IHJService
    {
        public SRes<string> GetTunnelPriorityList(GetTunnelPriorityListRequest reqEntity)
        {
            SRes<string> resp = new SRes<string>();
            // SplitTable with Take(1) searches the split tables and stops at the first match for
            // the task ID. The task supplies the warehouse code and the height used by every later
            // filter.
            var wcstask = _wcstaskoldrepository.AsQueryable().Where(p => p.ID == reqEntity.TaskNum)
                            .SplitTable(p => p.Take(1)).First();
            if (wcstask == null)
                return new SRes<string>
                {
                    ResCode = ResponseStatusCodeEnum.NotFound.GetHashCode(),
                    ResMsg = reqEntity.TaskNum + ResponseStatusCodeEnum.NotFound.GetDescription(),
                };

            // Unfinished type-1 tasks (status below 99) in the same warehouse; their per-tunnel
            // counts drive the load comparison further down.
            var tasksintunnel = _taskrepository.GetList(p => p.WarehouseCode == wcstask.WarehouseCode && p.Type == 1 && p.Status < 99);
            var tunnelinfolist = new List<TunnelCountTemp>();
            // Tasks with no real tunnel ("0", empty or null) are left out of the counts.
            var maptunnelincounts = tasksintunnel.Where(p => p.Tunnel != "0" && p.Tunnel != "" && p.Tunnel != null);
            if (maptunnelincounts.Any())
            {
                tunnelinfolist = maptunnelincounts.GroupBy(p => p.Tunnel).Select(task => new TunnelCountTemp
                {
                    Tunnel = task.Key,
                    Count = task.Count()
                }).ToList();
            }

            var tunnellist = _basewarecellrepository.GetList().Select(p => p.Tunnel).Distinct();
            foreach (var item in tunnellist)
            {
                // Every tunnel known from the cell table gets an entry, so tunnels with no pending
                // tasks still appear with count 0; the First() lookups in the swap loop depend on
                // this.
                if (!tunnelinfolist.Where(p => p.Tunnel == item.ToString()).Any())
                {
                    tunnelinfolist.Add(new TunnelCountTemp
                    {
                        Tunnel = item.ToString(),
                        Count = 0
                    });
                }
            }
            var sorttunnelinfolist = tunnelinfolist.OrderBy(p => p.Count).ToList();

            var warehouse = _basewarehouserepository.GetSingle(p => p.Code == wcstask.WarehouseCode);
            var stackLimitVal = 5;

            // Occupied, unstopped cells at least as tall as the task; their per-tunnel count is
            // the numerator of each tunnel's fill ratio.
            var locationtunnels = _basewarecellrepository.GetList(p => p.WarehouseId == warehouse.Id && p.Size >= wcstask.Height && p.StateNum == LocationState.Occupied.GetHashCode() && p.IsStop == 0);
            // Storage cells of fitting size, grouped per tunnel and shelf; summed per tunnel they
            // give the denominator of the fill ratio.
            var shelflocationcount = _basewarecellrepository.GetList(p => p.WarehouseCode == wcstask.WarehouseCode && p.Size >= wcstask.Height && p.TypeNum == (int)LocationType.Storage && p.IsStop == 0).GroupBy(p => new { p.Tunnel, p.Shelf }).Select(p => new { p.Key.Tunnel, p.Key.Shelf, LocationCount = p.Select(q => q.Id).Count() });
            // With nothing occupied, the ranking falls back to pending task count alone, fewest
            // first.
            if (locationtunnels == null || !locationtunnels.Any())
            {
                resp.ResData = string.Join(",", sorttunnelinfolist.OrderBy(p => p.Count).Select(p => p.Tunnel));
            }
            else
            {
                // Dividing by a decimal keeps the fraction: 30 occupied of 120 storage cells gives
                // 0.25. A tunnel without storage cells divides by one instead.
                List<TunnelCountTemp> grouplocationtunnels = locationtunnels.GroupBy(p => p.Tunnel).Select(location => new TunnelCountTemp
                {
                    Tunnel = location.Key.ToString(),
                    Count = location.Count(),
                    Proportion = location.Count() / (shelflocationcount.Where(p => p.Tunnel == location.Key).Any() ? decimal.Parse(shelflocationcount.Where(p => p.Tunnel == location.Key).Sum(p => p.LocationCount).ToString()) : decimal.One)
                }).ToList().OrderBy(p => p.Count).ToList();

                foreach (var item in tunnellist)
                {
                    if (!grouplocationtunnels.Where(p => p.Tunnel == item.ToString()).Any())
                    {
                        grouplocationtunnels.Add(new TunnelCountTemp
                        {
                            Tunnel = item.ToString(),
                            Count = 0,
                            Proportion = decimal.Zero,
                        });
                    }
                }


                // Ascending order puts the least filled tunnels first; tunnels added with no
                // occupied cells rank at zero.
                grouplocationtunnels = grouplocationtunnels.OrderBy(p => p.Proportion).ToList();

                //list优先排序库位可用率，大则优先，再去排序当前任务，小则优先
                List<string> orderLocationTasks = grouplocationtunnels.OrderBy(p => p.Proportion).Select(p => p.Tunnel).ToList();

                for (int i = 0; i < grouplocationtunnels.Count - 1; i++)
                {
                    // Adjacent tunnels swap when the first has more than five tasks over the
                    // second. With 8 tasks against 2, 8 - 5 = 3 > 2, so the second tunnel moves
                    // ahead. The index then skips the pair, so a tunnel moves at most one place.
                    if (((sorttunnelinfolist.Where(p => p.Tunnel == grouplocationtunnels[i].Tunnel).First().Count) - stackLimitVal) > (sorttunnelinfolist.Where(p => p.Tunnel == grouplocationtunnels[i + 1].Tunnel).First().Count))
                    {
                        orderLocationTasks[i] = grouplocationtunnels[i + 1].Tunnel;

                        orderLocationTasks[i + 1] = grouplocationtunnels[i].Tunnel;

                        i++;
                    }
                    else
                    {
                        orderLocationTasks[i] = grouplocationtunnels[i].Tunnel;
                    }
                }

                resp.ResData = string.Join(",", orderLocationTasks);
            }

            //出库巷道为空库位最多的巷道里排除出库任务的巷道优先
            string[] orderLocationTasks1 = resp.ResData.Split(',');

            #region 

            // Free fitting cells, compared per tunnel against pending type-1 tasks of at least the
            // task's height.
            var wtasklist = _basewarecellrepository.GetList(p => p.WarehouseCode == wcstask.WarehouseCode && p.Size >= wcstask.Height && p.StateNum == LocationState.Free.GetHashCode() && p.IsStop == 0);

            var locationnewlist = new List<string>();
            foreach (var item in orderLocationTasks1)
            {
                var tunnelouttaskcount = _taskrepository.GetList(p => p.WarehouseCode == wcstask.WarehouseCode && p.Type == 1 && p.Status < 99 && p.Height >= wcstask.Height && p.Tunnel == item).Count();
                var tunnelempty = 0;
                // A tunnel stays only if its free cells outnumber those tasks; 10 free cells with
                // 10 pending tasks gives 0, so the tunnel is dropped. Cell tunnels are integers,
                // so the string tunnel is parsed.
                if (((wtasklist.Where(p => p.Tunnel == int.Parse(item)).Count()) - (tunnelouttaskcount)) > tunnelempty)
                {
                    locationnewlist.Add(item);
                }
                // Rewritten on each pass; after the last pass it holds every kept tunnel in
                // ranking order.
                resp.ResData = string.Join(",", locationnewlist);
            }

            #endregion

            // Config rows of type InStop with non-empty content name, in Default1, tunnels that
            // are removed from the result.
            var StopInUpStreamTask = _sysconfigrepository.GetList(p => p.SType == "InStop" && !string.IsNullOrEmpty(p.SContent));
            if (StopInUpStreamTask != null && StopInUpStreamTask.Any())
            {
                var unStopTask = new List<string>();
                string[] strArr = resp.ResData.Split(',');
                foreach (var taskNum in strArr)
                {
                    if (!StopInUpStreamTask.Select(p => p.Default1).Contains(taskNum))
                    {
                        unStopTask.Add(taskNum);
                    }
                }
                resp.ResData = string.Join(",", unStopTask);
            }

            if (!string.IsNullOrEmpty(reqEntity.Memo1))
            {
                // A tunnel requested in Memo1 replaces the whole list only when it passed all
                // filters; otherwise the ranked list is returned as is.
                if (resp.ResData.Split(',').Contains(reqEntity.Memo1))
                {
                    resp.ResData = reqEntity.Memo1;
                }
            }
            return resp;
        }
    }
}
