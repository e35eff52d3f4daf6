/*
 * Holds one bill record with a name, a remark, a decimal amount, an integer consumption type, and
 * creation and update dates stored as plain strings.
 */
using System.ComponentModel.DataAnnotations;
using GalaSoft.MvvmLight;

namespace WMS.Core.Entity
{
    public class Bill : BaseEntity
    {
        public string Name { get; set; }

        public string Remark { get; set; }

        public decimal Amount { get; set; }

        public int ConsumptionType { get; set; }

        public string CreateDate { get; set; }

        public string UpdateDate { get; set; }
    }
}
