/*
 * Holds two tracking-number strings. Both stay null until a caller sets them.
 */
namespace WMS.Core.Entity
{
    public class LabelDate
    {
        public string Tps_NumNo { get; set; }

        public string Tps_NumNo_Seur { get; set; }

    }
}
