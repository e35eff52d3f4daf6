/*
 * Holds a head, a body and a type, each as a string.
 */
using System;

namespace WMS.Core.Entity
{
    public class TableJson
    {
        public string Head { get; set; }

        public string Body { get; set; }

        public string Type { get; set; }
    }
}
