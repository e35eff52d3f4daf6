/*
 * Holds three integer keys, Rv_Id, Srv_Id and Bill_Id, with no logic.
 */
using System;

namespace WMS.Core.Entity
{
    public class SallCatOutDepotFHSearchItem
    {
        public Int32 Rv_Id { get; set; }
        public Int32 Srv_Id { get; set; }
        public Int32 Bill_Id { get; set; }
    }

}
