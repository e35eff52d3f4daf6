/*
 * Describes one page entry: name, code, menu type and an arbitrary object. IsOpen starts true, and
 * BindDataKey starts as an empty list, so it is not null on creation.
 */
using System.Collections.Generic;
using WMS.Core.Enums;

namespace WMS.Core.Entity
{
    public class PageInfo
    {
        public string name { get; set; }

        public string Code { get; set; }

        public bool IsOpen { get; set; } = true;

        public MenuType menu { get; set; }

        public object obj { get; set; }

        public List<string> BindDataKey { get; set; } = new List<string>();
    }
}
