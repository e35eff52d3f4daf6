/*
 * Holds one authorization entry: a name, a kind, a color, an integer value and the Id inherited
 * from BaseEntity.
 */
using GalaSoft.MvvmLight;
using System.ComponentModel.DataAnnotations;

namespace WMS.Core.Entity
{
    public class AuthItem : BaseEntity
    {
       public  string AuthName { get; set; }

        public string AuthKind { get; set; }

        public string AuthColor { get; set; }

        public int AuthValue { get; set; }

    }
}
