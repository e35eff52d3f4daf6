/*
 * Carries one grid cell edit: the new text, the edited row object and the column's display index.
 */
using System.ComponentModel.DataAnnotations;
namespace WMS.Core.Entity
{

    public class DataGridCellEditItem
    {
        public string newValue { get; set; }
        public object editItem { get; set; }
        public int displayIndex { get; set; }
    }
}
