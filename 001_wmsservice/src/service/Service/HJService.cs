/*
 * Picks a free storage cell for an inbound pallet in a given tunnel, warehouse and cell size, and
 * returns the result in an SRes envelope. First choice is a free front cell (depth 1) whose back
 * cell (depth 2) on the same shelf, column and layer holds qualified stock of the requested
 * material. Next choice is a free back cell that has a free front cell. Last choice is the front
 * of any occupied back cell holding qualified stock. Each failure path returns the ApplyLocFail
 * code and message instead of a cell.
 */
#pragma warning disable
using System.Linq;
using AutoMapper;
using SqlSugar;
using wms.dataservice;
using wms.dto;
using wms.dto.request;
using wms.dto.response;
using wms.dto.response.hj;
using wms.service.IService;
using wms.sqlsugar;
using wms.sqlsugar.model.hj;
using wms.util.Ext;

namespace wms.service.Service
{
    public partial class HJService : IHJService
    {
        public SRes<ApplyStockInLocResponse> ApplyLoc(ApplyLocRequest reqEntity)
        {
            // The response starts as a success with an empty ResData, and failure paths overwrite
            // only ResCode and ResMsg.
            SRes<ApplyStockInLocResponse> sRes = new SRes<ApplyStockInLocResponse>
            {
                ResCode = ResponseStatusCodeEnum.Success.GetHashCode(),
                ResMsg = ResponseStatusCodeEnum.Success.GetDescription(),
                ResData = new ApplyStockInLocResponse()
            };
            // These are the free, not-stopped storage cells of the requested tunnel, warehouse and
            // size. Later steps reuse the depth-2 entries of this list.
            var footLocList = _basewarecellrepository.GetList(p => p.IsStop == 0 && p.StateNum == LocationState.空闲.GetHashCode()
                    && p.TypeNum == LocationType.货位.GetHashCode() && p.Tunnel == reqEntity.TunnelNum && p.WarehouseId == reqEntity.WarehuoseId
                    && p.Size == reqEntity.Size);
            // Moves skip this check. Inbound requests need at least two free cells, so a request
            // fails when only one cell is left.
            if (!reqEntity.IsMove && (footLocList == null || footLocList.Count < 2))
            {
                sRes.ResCode = ResponseStatusCodeEnum.ApplyLocFail.GetHashCode();
                sRes.ResMsg = ResponseStatusCodeEnum.ApplyLocFail.GetDescription();
                return sRes;
            }
            // Pairs each free front cell with the occupied back cell behind it, then joins that
            // back cell's container barcode to qualified inventory. The selected fields give the
            // front cell's position, plus the container and material found behind it.
            var res = _basewarecellrepository.Context.Queryable<BaseWarecell, BaseWarecell, BillInvnow>((loc1, loc2, inv) => new object[]{
                JoinType.Inner,loc1.Shelf == loc2.Shelf && loc1.Col == loc2.Col && loc1.Layer == loc2.Layer,
                JoinType.Inner,loc2.ContGrpBarCode == inv.ContGrpBarCode
                }).Where((loc1, loc2, inv) => loc1.IsStop == 0 && loc1.StateNum == LocationState.空闲.GetHashCode() && loc1.TypeNum == LocationType.货位.GetHashCode() && loc1.Tunnel == reqEntity.TunnelNum && loc1.WarehouseId == reqEntity.WarehuoseId && loc1.Size == reqEntity.Size && loc1.Depth == 1).Where((loc1, loc2, inv) => loc2.IsStop == 0 && loc2.Depth == 2 && loc2.StateNum == LocationState.占用.GetHashCode()).Where((loc1, loc2, inv) => inv.InvStateCode == InvState.合格品.ToString()).Where((loc1, loc2, inv) => loc1.Tunnel == reqEntity.TunnelNum && loc2.Tunnel == reqEntity.TunnelNum )
                .Select((loc1, loc2, inv) => new
                {
                    Code = loc1.Code,
                    Id = loc1.Id,
                    Row = loc1.Row,
                    Col = loc1.Col,
                    Layer = loc1.Layer,
                    Tunnel = loc1.Tunnel,
                    Cont = loc2.ContGrpBarCode,
                    Shelf = loc2.Shelf,
                    MatCode = inv.MatCode,
                    MatId = inv.MatId
                });
            // Puts pallets of the same material in front of each other. Ties go to the lowest
            // layer, then column, then row. For example, cells at layer 1 column 5 and at layer 1
            // column 3 resolve to column 3.
            if (res != null && res.ToList().Where(p => p.MatId == reqEntity.MaterialId).Any())
            {
                var data = res.ToList().Where(p => p.MatId == reqEntity.MaterialId).OrderBy(p => p.Layer).ThenBy(p => p.Col).ThenBy(p => p.Row).First();
                sRes.ResData.TunnelNum = data.Tunnel.ToString();
                sRes.ResData.CellNo = data.Code;
                sRes.ResData.Row = data.Row;
                sRes.ResData.Colomn = data.Col;
                sRes.ResData.Layer = data.Layer;
                return sRes;
            }
            if (footLocList.Where(p => p.Depth == 2).Any())
            {
                // Loads free depth-1 cells with only a depth and state filter and matches them to
                // the free back cells on shelf, column and layer. The back cell (loc2) is what
                // gets returned, ordered by layer, column and row.
                var newLocList = _basewarecellrepository.GetList(p => p.Depth == 1 && p.StateNum == LocationState.空闲.GetHashCode()).Join(footLocList.Where(p => p.Depth == 2), loc1 => new { Col = loc1.Col, Layer = loc1.Layer, Shelf = loc1.Shelf }, loc2 => new { Col = loc2.Col, Layer = loc2.Layer, Shelf = loc2.Shelf }, (loc1, loc2) => loc2).OrderBy(p => p.Depth == 2).ThenBy(p => p.Layer).ThenBy(p => p.Col).ThenBy(p => p.Row);
                if (newLocList == null || !newLocList.Any())
                {
                    sRes.ResCode = ResponseStatusCodeEnum.ApplyLocFail.GetHashCode();
                    sRes.ResMsg = ResponseStatusCodeEnum.ApplyLocFail.GetDescription();
                    return sRes;
                }
                else
                {
                    var data = newLocList.First();
                    sRes.ResData.TunnelNum = data.Tunnel.ToString();
                    sRes.ResData.CellNo = data.Code;
                    sRes.ResData.Row = data.Row;
                    sRes.ResData.Colomn = data.Col;
                    sRes.ResData.Layer = data.Layer;
                    return sRes;
                }
            }

            // Reached only when no free back cell exists in the filtered set.
            if (res == null || !res.Any())
            {
                sRes.ResCode = ResponseStatusCodeEnum.ApplyLocFail.GetHashCode();
                sRes.ResMsg = ResponseStatusCodeEnum.ApplyLocFail.GetDescription();
                return sRes;
            }
            // This takes the first front cell in front of qualified stock of any material, without
            // the layer/column/row ordering used above.
            var list = res.First();
            sRes.ResData.TunnelNum = list.Tunnel.ToString();
            sRes.ResData.CellNo = list.Code;
            sRes.ResData.Row = list.Row;
            sRes.ResData.Colomn = list.Col;
            sRes.ResData.Layer = list.Layer;
            return sRes;
        }
    }
}
