/*
 * Base type for the entities: it adds an integer Id marked [Key] and derives from MvvmLight's
 * ViewModelBase.
 */
using System.ComponentModel.DataAnnotations;
using GalaSoft.MvvmLight;

namespace WMS.Core.Entity
{
    public class BaseEntity : ViewModelBase
    {
        [Key]
        public int Id { get; set; }
    }
}
