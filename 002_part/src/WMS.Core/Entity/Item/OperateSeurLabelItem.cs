/*
 * Result holder that mixes scalar fields with Newtonsoft JToken fields, so nested JSON parts of a
 * response can be kept without mapping them to typed classes.
 */
using Newtonsoft.Json;

namespace WMS.Core.Entity
{
    public class OperateSeurLabelItem
    {
        /// <summary>
        /// As a JToken this can hold an object, an array or a plain value, so callers must check
        /// its type before reading it.
        /// </summary>
        public Newtonsoft.Json.Linq.JToken ResponseResult { get; set; }

        public string ChronoId { get; set; }
        public string Labels { get; set; }
        public string ResponseDetails { get; set; }
        public int ResponseCode { get; set; }
        public int ShippingId { get; set; }
        public Newtonsoft.Json.Linq.JToken Tracking { get; set; }
        public int RecId { get; set; }
        public int ListCount { get; set; }
        public Newtonsoft.Json.Linq.JToken Report { get; set; }
        public Newtonsoft.Json.Linq.JToken ShippingList { get; set; }
        public Newtonsoft.Json.Linq.JToken DataShipping { get; set; }
        public Newtonsoft.Json.Linq.JToken History { get; set; }
    }
}
