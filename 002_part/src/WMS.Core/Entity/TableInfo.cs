/*
 * Pairs a head with a body: TableInfo uses untyped objects, and TableFhSave uses an OutDepotFh
 * head with a list of OutDepotFhs rows.
 */
using System.Collections.Generic;

namespace WMS.Core.Entity
{
    public class TableInfo
    {
        public object Head { get; set; }
        public object Body { get; set; }
    }

    public class TableFhSave
    {
        public OutDepotFh Head { get; set; }

        public List<OutDepotFhs> Body { get; set; }
    }
}
