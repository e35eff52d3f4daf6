/*
 * Ranks a warehouse's tunnels for a shuttle-car inbound task, and reserves a storage cell for a
 * stock-in request. GetPtTunnelPriorityList finds the task and refreshes stock through
 * InsertStockInfo. It then orders tunnels by pending inbound workload and by the share of
 * height-fitting locations in use. Tunnels without enough fitting empty locations are dropped, as
 * are tunnels listed in "InStop" config rows, leaving a comma-separated list in ResData.
 * PtApplyStockInLoc takes a cell chosen by ApplyStockInLocTemp and, inside a database transaction,
 * marks it as waiting for stock-in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Microsoft.Extensions.Logging;
using wms.sqlsugar;
using wms.sqlsugar.model;
using wms.service.IService;
using wms.util.Ext;
using wms.sqlsugar.model.pt;
using wms.dto; 
using wms.dto.request;
using wms.dto.response;
using wms.dto.response.pt;
using wms.dto.request.pt.dto;

namespace wms.service.Service
{
    public partial class PTService : IPTService
    {
        /// <summary>
        /// 获取ptWCS穿梭车任务允许出入库的隧道
        /// </summary>
        /// <param name="reqEntity"></param>
        /// <returns></returns>
        public SRes<string> GetPtTunnelPriorityList(GetTunnelPriorityListRequest reqEntity)
        {
            SRes<string> result = new SRes<string>();
            // The task is looked up by ID across the split tables, and only the first match is
            // used.
            var wcstask = _ptwcsTaskold.AsQueryable().Where(p => p.ID == reqEntity.TaskNum)
                .SplitTable(p => p.Take(1)).First();
            if (wcstask == null)
            {
                result.ResCode = ResponseStatusCodeEnum.TaskNonexistence.GetHashCode();
                result.ResMsg = reqEntity.TaskNum + ResponseStatusCodeEnum.TaskNonexistence.GetDescription();
                return result;
            }
            // The stock refresh from Memo1 must succeed before ranking. On failure nothing else
            // runs and ResData stays unset.
            var res = InsertStockInfo(reqEntity.Memo1);
            if (res.ResCode != ResponseStatusCodeEnum.Success.GetHashCode())
            {
                result.ResCode = ResponseStatusCodeEnum.Fail.GetHashCode();
                result.ResMsg = "库存更新" + ResponseStatusCodeEnum.Fail.GetDescription();
                return result;
            }
            // Workload means incoming tasks in the same warehouse that have not reached
            // CompleteTray, later counted per tunnel.
            var wcsTaskList = _ptwcsTaskold.AsQueryable().Where(p => p.WarehouseCode == wcstask.WarehouseCode && p.Type == TaskTypeEnum.incoming && p.Status < TaskStatusEnum.CompleteTray)
                .SplitTable(p => p.Take(1)).ToList();//获取每条隧道的任务数量

            List<TunnelCountTemp> tunneCount = new List<TunnelCountTemp>();

            // Tasks whose tunnel is "0", empty or null are left out of the per-tunnel counts.
            var wcsTaskTunnelGroup = wcsTaskList.Where(p => p.Tunnel != "0" && p.Tunnel != "" && p.Tunnel != (null));
            if (wcsTaskTunnelGroup.Any())
            {
                tunneCount = wcsTaskTunnelGroup.GroupBy(p => p.Tunnel).Select(task => new TunnelCountTemp
                {
                    Tunnel = task.Key,
                    Count = task.Count()
                }).ToList();
            }

            //读取货位中数据 出状态的数量
            var locationTunnels = _baseWareLocationrepository.GetList().Select(p => p.Tunnel).Distinct();
            // Each tunnel present in the location table gets an entry, so a tunnel with no pending
            // tasks ranks with count 0 and the lookups in the swap loop can find it.
            foreach (var item in locationTunnels)
            {
                if (!tunneCount.Where(p => p.Tunnel == item.ToString()).Any())
                {
                    tunneCount.Add(new TunnelCountTemp
                    {
                        Tunnel = item.ToString(),
                        Count = 0
                    });
                }
            }

            // Ascending workload order, used both as the fallback ranking and as the task-count
            // source for the swap check.
            var tunnelsSort = tunneCount.OrderBy(p => p.Count).ToList();

            //根据尺寸及货位状态为出状态货物找合适的隧道
            var warehouse = _baseWareHouserepository.GetSingle(p => p.Code == wcstask.WarehouseCode);
            int locationNum = 5; //尺寸允许单个隧道的数量大于该数量，则该隧道任务不能减少，给出托盘指令
            // These are locations tall enough for the task (Size >= Height), in Using state and
            // not stopped.
            var tunLocations = _baseWareLocationrepository.GetList(p => p.WarehouseId == warehouse.Id && p.Size >= wcstask.Height && p.StateNum == LocationState.Using.GetHashCode()&& p.IsStop==0)!;
            // Per-tunnel denominator: the GroupTray locations that fit the task height, counted
            // per shelf and summed per tunnel below.
            var shelflocationcount = _baseWareLocationrepository.GetList(p => p.WarehouseCode == wcstask.WarehouseCode && p.Size >= wcstask.Height && p.TypeNum == (LocationType.GroupTray).GetHashCode() && p.IsStop == 0).GroupBy(p => new { p.Tunnel, p.Shelf })
                .Select(p => new { p.Key.Tunnel, p.Key.Shelf, LocationCount = p.Select(q => q.Id).Count() });
            //可出状态货位中有该尺寸的托盘
            if (tunLocations != null && tunLocations.Any())
            {
                // Proportion is the number of fitting in-use locations divided by the tunnel's
                // fitting GroupTray locations, with 1 as the divisor when there are none. For
                // example, 3 in use out of 12 gives 0.25.
                var grouplocationtunnels = tunLocations.GroupBy(p => p.Tunnel).Select(location => new TunnelCountTemp
                {
                    Tunnel = location.Key.ToString(),
                    Count = location.Count(),
                    Proportion = Decimal.Parse(location.Count().ToString()) / (shelflocationcount.Any(p => p.Tunnel == location.Key) ? Decimal.Parse(shelflocationcount.Where(p => p.Tunnel == location.Key).Sum(p => p.LocationCount).ToString()) : 1)
                }).ToList().OrderBy(p => p.Count).ToList();

                //有货物的隧道按照比例正序排列
                foreach (var item in locationTunnels)
                {
                    // Tunnels with no fitting in-use location get proportion 0, so they sort
                    // first.
                    if (!grouplocationtunnels.Where(p => p.Tunnel == item.ToString()).Any())
                    {
                        grouplocationtunnels.Add(new TunnelCountTemp
                        {
                            Tunnel = item.ToString(),
                            Count = 0,
                            Proportion = 0
                        });
                    }
                }

                grouplocationtunnels = grouplocationtunnels.OrderBy(p => p.Proportion).ToList();
                var tunnels = grouplocationtunnels.OrderBy(p => p.Proportion).Select(p => p.Tunnel).ToList();
                // Walks neighbouring pairs in proportion order. If a tunnel's workload exceeds the
                // next one's by more than locationNum, the two swap. For example, counts 9 and 2
                // give 9-5=4 > 2, so they swap. The i++ skips the swapped partner, so a tunnel
                // moves at most one place. The last slot keeps its initial value.
                for (int i = 0; i < grouplocationtunnels.Count - 1; i++)
                {
                    if (tunnelsSort.Where(p => p.Tunnel == grouplocationtunnels[i].Tunnel).First().Count - locationNum > tunnelsSort.Where(p => p.Tunnel == grouplocationtunnels[i + 1].Tunnel).First().Count)
                    {
                        tunnels[i] = grouplocationtunnels[i + 1].Tunnel;
                        tunnels[i + 1] = grouplocationtunnels[i].Tunnel;
                        i++;
                    }
                    else
                    {
                        tunnels[i] = grouplocationtunnels[i].Tunnel;
                    }
                }
                result.ResData = string.Join(",", tunnels);
            }
            else if (locationTunnels != null)//可出状态的货位中没有该尺寸的货物
            {
                // No fitting in-use locations were found, so the order is by pending workload
                // alone.
                result.ResData = string.Join(",", tunnelsSort.OrderBy(p => p.Count).Select(p => p.Tunnel));
            }

            //根据尺寸筛选合适货物的隧道
            string[] resTunnels = result.ResData.Split(',');
            // Empty (Clear), non-stopped locations tall enough for the task form each tunnel's
            // remaining capacity.
            var emptyLocationTunnels = _baseWareLocationrepository.GetList(p => p.WarehouseCode == wcstask.WarehouseCode && p.Size >= wcstask.Height && p.StateNum == (LocationState.Clear).GetHashCode() && p.IsStop == 0)!;//出库是可用货位状态
            List<string> tunnelList = new List<string>();
            foreach (var sorttunnel in resTunnels)
            {
                //查询WCS的入库任务数，
                //判断是否有大于该尺寸的空货位 ，没有则把隧道调出去
                int taskCount = _ptwcsTaskold.GetList(p => p.WarehouseCode == wcstask.WarehouseCode && p.Type == TaskTypeEnum.incoming && p.Status < TaskStatusEnum.CompleteTray && p.Height >= wcstask.Height&&p.Tunnel == sorttunnel).Count();
                int tunnelCount = 0;//该隧道可入量
                // A tunnel is kept only if its fitting empty locations outnumber those tasks. For
                // example, 4 empty and 4 tasks gives 0, which is not > 0, so the tunnel is
                // dropped. The tunnel text is parsed as int to match the location's Tunnel.
                if (emptyLocationTunnels.Count(p => p.Tunnel == int.Parse(sorttunnel)) - taskCount > tunnelCount)
                {
                    tunnelList.Add(sorttunnel);
                }
                // Rewritten on every pass. After the loop it holds all kept tunnels in rank order,
                // or an empty string if none were kept.
                result.ResData = string.Join(",", tunnelList);
            }

            // Config rows of type InStop with non-empty SContent; their Default1 values name
            // tunnels excluded from stock-in.
            var intostop = _sysconfigrepository.GetList(p => p.SType == "InStop" && !string.IsNullOrEmpty(p.SContent));//不允许入库的隧道
            //过滤掉不允许入库的隧道
            if (intostop != null && intostop.Any())
            {
                List<string> result2 = new List<string>();
                var tunList = result.ResData.Split(',');
                foreach (string tun in tunList)
                {
                    if (!intostop.Select(p => p.Default1).Contains(tun))
                    {
                        result2.Add(tun);
                    }
                }
                // Filtering keeps the ranked order of the remaining tunnels.
                result.ResData = string.Join(",", result2);
            }
            return result;
        }


        /// <summary>
        /// A cell is reserved only when ApplyStockInLocTemp returns a CellNo; otherwise its
        /// response is returned unchanged.
        /// </summary>
        public SRes<PtApplyStockInLocResponse> PtApplyStockInLoc(PtApplyStockInLocRequest reqEntity)
        {
            var res = ApplyStockInLocTemp(reqEntity);
            if (string.IsNullOrEmpty(res.ResData.CellNo))
            {
                return res;
            }
            try
            {
                _db.BeginTran();
                // Sets the chosen cell to WaitStockIn and clears its container-group barcode and
                // id.
                _baseWareLocationrepository.UpdateModelColumns(p => new ptBaseWareLocation()
                {
                    StateNum = (LocationState.WaitStockIn).GetHashCode(),//货位有分配，更新
                    ContGrpBarCode = "",
                    ContGrpId = 0,
                    EditTime = DateTime.Now
                }, p => p.Code == res.ResData.CellNo);

                _db.CommitTran();
            }
            catch (Exception ex)
            {
                // The update is rolled back and the exception logged. The code becomes Fail, but
                // ResData still carries the chosen CellNo.
                _db.RollbackTran();
                _logger.LogInformation(ex.ToString());
                res.ResCode = ResponseStatusCodeEnum.Fail.GetHashCode();
                res.ResMsg = "货位更新" + ResponseStatusCodeEnum.Fail.GetDescription();
            }
            return res;
        }
    }
}
