/*
 * Flat set of flags, counts and codes for one bill, combining booleans such as IsEbp, IsBfh and
 * IsClose with ids and label strings.
 */
using System;

namespace WMS.Core.Entity
{
    public class SallCatOutDepotFHLabelItem
    {
        /// <summary>
        /// xsSy_Flag is an Int32 rather than a Boolean, so it can carry more than two states.
        /// </summary>
        public Int32 xsSy_Flag { get; set; }
        public Boolean IsEbp { get; set; }
        public Boolean IsBfh { get; set; }
        public Boolean IsClose { get; set; }
        public Int32 Bultos { get; set; }
        public Int32 Srv_Id { get; set; }
        public Int32 Bill_Id { get; set; }
        public string Bill_Code { get; set; }
        public Int32 Tps_LabelId { get; set; }
        public Boolean HasWebService { get; set; }
        public string Ebp_Bill_Code { get; set; }
        public string Tps_Label { get; set; }
        public string SSCCno { get; set; }
    }
}
