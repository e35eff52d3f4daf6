/*
 * Carries the same Sell_Cat_Gs_PosReportDto property, Pos, as GetReportTemplate, but targets
 * api/Print/GetSellCatGsPosReportTemplate instead.
 */
using WMS.Core.Attributes;
using WMS.Core.Entity;
using WMS.Core.Query;
using WMS.Dto;

namespace WMS.Core.Request
{
    public class GetSellCatGsPosReportTemplate: BaseRequest
    {
        public override string route
        {
            get
            {
                return $"{ServerAddress}api/Print/GetSellCatGsPosReportTemplate";
            }
        }
        public Sell_Cat_Gs_PosReportDto Pos { get; set; }
    }
}
