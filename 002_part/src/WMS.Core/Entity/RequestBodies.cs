/*
 * Request payload shapes: PdfBody holds dynamic bill data, TeamplateBody holds template
 * parameters, and TransBody wraps a JSON string.
 */
using System.Collections.Generic;
namespace WMS.Core.Entity
{
    public  class PdfBody {
        public dynamic Bill { get; set; }
        public dynamic Bills { get; set; }
    }

    public class TeamplateBody
    {
        public TeamplateBody() {
            TParams1 = new Dictionary<string, string>();
            TParams2 = new Dictionary<string, int>();
        }
        public int TemplateId { get; set; }

        public Dictionary<string, string> TParams1 { get; set; }

        public Dictionary<string, int> TParams2 { get; set; }

        /// <summary>
        /// The constructor does not create this one, unlike TParams1 and TParams2, so it stays null
        /// until assigned.
        /// </summary>
        public Dictionary<string, object> TParams3 { get; set; }
    }


    public class TransBody
    {
        public  string json { get; set; }
    }
}
