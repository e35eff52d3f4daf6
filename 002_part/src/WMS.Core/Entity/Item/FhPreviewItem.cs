/*
 * Carries two integer maxima, Max_Bulto and Max_Palet; both default to 0.
 */
using System;
using WMS.Core.Common;
using WMS.Core.Entity;

namespace WMS.Core.Entity
{
    public class FhPreviewItem
    {
        public Int32 Max_Bulto { get; set; }
        public Int32 Max_Palet { get; set; }
    }
}
