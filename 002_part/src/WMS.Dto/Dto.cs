/*
 * Declares a set of DTO classes, none of which has any member, so an instance holds no data in
 * either direction. Only Sell_Cat_OutDepotCxSearch has a summary, which describes it as query
 * conditions.
 */
namespace WMS.Dto
{
    public class T_OutDepotDto
    {
    }

    public class T_OutDepotRetDto
    {
    }

    public class T_OutDepotTrackDto
    {
    }

    public class T_OutDepot_ScanLogDto
    {
    }

    public class T_OutDepotFH_ScanLogDto
    {
    }

    public class Tzd_DictsDto
    {
    }

    public class Sy_Property_ExtDto
    {
    }

    public class Sell_Cat_Gs_PosReportDto
    {
    }

    /// <summary>
    /// 零售出库综合查询条件
    /// </summary>
    public class Sell_Cat_OutDepotCxSearch
    {
    }

    public class Spt_Sell_Cat_OutDepotCxDto
    {
    }

    public class Spt_Sell_Cat_OutDepotCxGd2Dto
    {
    }

    public class Spt_SOutDepotRetCxGrid1Dto
    {
    }

    public class SellOutEmodelViewDto
    {
    }

    public class SellOutEpickCheckViewDto
    {
    }

    public class SellOutProgViewDto
    {
    }
}
