/*
 * Wraps a single string, frmName, in a class with no other members.
 */
using System;

namespace WMS.Core.Entity
{
    public class SallCatOutDepotFH2Item
    {
        public String frmName { get; set; }
    }
}
