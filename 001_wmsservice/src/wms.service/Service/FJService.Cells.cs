/*
 * Builds the stacker-cell queries for the collaborative (XTSK) location type and runs an action
 * under a lock. Each cell query self-joins the cell table on shelf, column and layer, so a cell at
 * a given depth is paired with the cell one depth further in, and then joins inventory. The Ring*
 * wrappers only fix the type to XTSK. RedisExists takes a process-wide monitor and then a Redis
 * key, so callers in this process run one at a time, and other holders of the same Redis key are
 * refused.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using wms.dto;
using wms.dto.request;
using wms.dto.request.fj;
using wms.dto.request.ringpalletizing;
using wms.dto.request.share;
using wms.dto.response;
using wms.dto.response.fj;
using wms.dto.response.ringpalletizing;
using wms.service.IService;
using wms.sqlsugar;
using wms.sqlsugar.basic;
using wms.sqlsugar.model.fj;
using wms.util;
using wms.util.Ext;
using wms.util.ListExtensions;
using AutoMapper;
using NetTaste;
using Newtonsoft.Json;
using SqlSugar;
using WCS.Entity;
using WCS.IRepository;
using WCS.Repository;
using wms.util.Ext.StringExt;

namespace wms.service.Service
{
    public partial class FJService : IFJService
    {
        /// <summary>
        /// 测试: 环式码垛获取所有空位  
        /// </summary>
        /// <param name="wareHouseId"></param>
        /// <param name="depth"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        public ISugarQueryable<BaseWarecell, BaseWarecell, BillInvnow> RingGetEmptyCell(long wareHouseId, int depth, long size)
        {
            // Fixing the type here means a ring caller cannot ask for any other location type.
            return GetEmptyCell(wareHouseId, depth, FjLocationType.XTSK, size);        // 环式垛型为协同
        }


        /// <summary>
        /// 获取空位组   
        /// 
        /// 测试完成
        /// </summary>
        /// <param name="wareHouseId"></param>
        /// <param name="depth"></param>
        /// <returns></returns>
        public ISugarQueryable<BaseWarecell, BaseWarecell, BillInvnow> GetEmptyCell(long wareHouseId, int depth, FjLocationType type, long size)
        {
            // Depth  是起始深度, nextDepth 是当前深度
            int nextDepth = depth + 1;
            // Example: depth 1 pairs an occupied, non-stopped loc1 at depth 1 with a loc2 at depth
            // 2 in the same shelf, column and layer, with the same size. The inventory filter sits
            // in a Where on the left-joined inv, so a loc2 with no inventory row matching its
            // ContGrpBarCode or HWBarCode drops out. The queryable is returned unexecuted, so the
            // caller can add selects, ordering or paging.
            return _basewarecellrepository.Context.Queryable<BaseWarecell, BaseWarecell, BillInvnow>((loc1, loc2, inv) => new object[]
            {
                JoinType.Left, loc1.Shelf == loc2.Shelf && loc1.Col == loc2.Col && loc1.Layer == loc2.Layer, // 查出当前垛型        
                JoinType.Left, loc2.ContGrpBarCode == inv.ContGrpBarCode || loc2.ContGrpBarCode == inv.HWBarCode   // 查出下一个垛型       
            })
            .Where((loc1, loc2, inv) => loc1.WarehouseId == wareHouseId && loc1.TypeNum == type && loc1.Depth == depth && loc1.StateNum == FjLocationState.占用
              && loc1.IsStop == 0 && loc1.Size == size)
            .Where((loc1, loc2, inv) => (loc2.StateNum == FjLocationState.冻结 || loc2.StateNum == FjLocationState.货物存放) 
              && loc2.Depth == nextDepth && loc2.IsStop == 0 && loc2.Size == size)                      // 下一个垛型判断冻结或货物存放
            .Where((loc1, loc2, inv) => inv.InvStateCode == InvState.货物存放.ToString() || inv.InvStateCode == InvState.冻结.ToString());   // 要么为空, 要么为冻结的库存列表
        }

        /// <summary>
        /// 环式码垛获取所有满位
        /// </summary>
        /// <param name="wareHouseId"></param>
        /// <param name="depth"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        public ISugarQueryable<BaseWarecell, BaseWarecell, BillInvnow> RingGetFullCell(long wareHouseId, int depth, long size)
        {
            return GetFullCell(wareHouseId, depth, FjLocationType.XTSK, size);        // 环式垛型为协同
        }

        /// <summary>
        /// 获取满位组
        /// </summary>
        /// <param name="wareHouseId"></param>
        /// <param name="depth"></param>
        /// <returns></returns>
        public ISugarQueryable<BaseWarecell, BaseWarecell, BillInvnow> GetFullCell(long wareHouseId, int depth, FjLocationType type, long size)
        {
            // Depth  是起始深度, nextDepth 是当前深度
            int nextDepth = depth + 1;
            // The join and the three Where clauses match GetEmptyCell clause for clause. Any
            // change meant to tell full from empty cells has to be made in this query itself.
            return _basewarecellrepository.Context.Queryable<BaseWarecell, BaseWarecell, BillInvnow>((loc1, loc2, inv) => new object[]
            {
                    JoinType.Left, loc1.Shelf == loc2.Shelf && loc1.Col == loc2.Col && loc1.Layer == loc2.Layer,    // 查出当前垛型
                    JoinType.Left, loc2.ContGrpBarCode == inv.ContGrpBarCode || loc2.ContGrpBarCode == inv.HWBarCode   // 查出下一个垛型
            })
             .Where((loc1, loc2, inv) => loc1.WarehouseId == wareHouseId && loc1.TypeNum == type && loc1.Depth == depth && loc1.StateNum == FjLocationState.占用
                 && loc1.IsStop == 0 && loc1.Size == size)
             .Where((loc1, loc2, inv) => (loc2.StateNum == FjLocationState.冻结 || loc2.StateNum == FjLocationState.货物存放) && loc2.Depth == nextDepth && loc2.IsStop == 0
                 && loc2.Size == size)                   // 下一个垛型 判断冻结或货物存放
             .Where((loc1, loc2, inv) => inv.InvStateCode == InvState.货物存放.ToString() || inv.InvStateCode == InvState.冻结.ToString());   // 要么为空, 要么为冻结的库存列表
        }

        /// <summary>
        /// 堆垛机获取上一工位的库存(可用已冻结的空位)
        /// </summary>
        /// <param name="emptyLoc"></param>
        /// <param name="depth"></param>
        /// <returns></returns>
        public IEnumerable<string> GetEmptyCell(List<BaseWarecell> emptyLoc, int depth)
        {
            // The depth+1 filter below keeps only emptyLoc entries one depth further in than the
            // stored cells being loaded.
            int nextDepth = depth + 1;
            // This loads every XTSK cell at this depth into memory, from all warehouses and in any
            // state, because no other filter is applied.
            var emptybatch = _basewarecellrepository.GetList(p => p.TypeNum == FjLocationType.XTSK && p.Depth == depth);    // 当前深度工位数据

            // This is an in-memory inner join on column, layer and shelf that keeps the emptyLoc
            // cell. If two depth cells share a position, the same code is returned twice.
            var res = emptybatch.Join(emptyLoc.Where(p => p.Depth == nextDepth), loc1 => new { loc1.Col, loc1.Layer, loc1.Shelf }, loc2 => new { loc2.Col, loc2.Layer, loc2.Shelf },
                (loc1, loc2) => loc2).ToList().Select(x => x.Code);  // loc1 淘汰, loc2 为合格

            // The Select is deferred, but it runs over the list already built, so it does not
            // query the database again.
            return res;
        }

        /// <summary>
        /// 空闲加任务锁
        /// </summary>
        /// <param name="lockKey"></param>
        /// <param name="act"></param>
        /// <returns></returns>
        public static SRes RedisExists(string lockKey, Action act)
        {
            // The static monitor serializes every call in this process, whatever the key, so the
            // Redis set and delete never race locally.
            lock (lockInOrOut)
            {
                lockKey = "ConcurrentLock:" + lockKey;
                SRes res = new()
                {
                    ResCode = ResponseStatusCodeEnum.请求成功.GetHashCode(),
                    ResMsg = ResponseStatusCodeEnum.请求成功.GetDescription(),
                };
                var locked = false;
                try
                {
                    // The NX set succeeds only when the key is absent. The 60-second expiry
                    // releases the key if the process dies, but an action running longer than that
                    // can lose the key to another holder.
                    locked = RedisHelper.Set(lockKey, lockKey, 60, CSRedis.RedisExistence.Nx);
                    if (!locked)
                        throw new Exception("调用冲突:" + lockKey);
                    act();
                }
                catch (Exception exp)
                {
                    // A lock conflict and any exception thrown by act both end up with the same
                    // error code, and the message comes from the exception.
                    res.ResCode = ResponseStatusCodeEnum.参数错误.GetHashCode();
                    res.ResMsg = exp.Message ?? "";
                }
                finally
                {
                    // The key is deleted only when this call set it, so a refused caller never
                    // removes a key held elsewhere.
                    if (locked)
                        RedisHelper.Del(lockKey);
                }
                return res;
            }
        }

        /// <summary>
        /// The field is static, so the lock is shared by every FJService instance in the process.
        /// </summary>
        private static object lockInOrOut = new object();
    }
}
