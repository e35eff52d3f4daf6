/*
 * Srv_Id and Bill_Id are strings here, unlike the Int32 ids in the sibling item classes, so they
 * must be parsed before any numeric comparison with those.
 */
using System;

namespace WMS.Core.Entity
{
    /// <summary>
    /// 单据装货排序
    /// </summary>
    public class SallCatOutDepotFHBHBOrderItem
    {
        public string Bill_Date { get; set; }
        public string Bill_Code { get; set; }
        public string Srv_Id { get; set; }
        public string Bill_Id { get; set; }
        public string Bill_Type { get; set; }
        public Int32 Comp_Id { get; set; }
        public string Tps_Label { get; set; }
        public string Rv_Code { get; set; }
    }

}
