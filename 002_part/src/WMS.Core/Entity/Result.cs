/*
 * Holds a response's integer code and its message text.
 */
using System.ComponentModel.DataAnnotations;

namespace WMS.Core.Entity
{
    public class Result
    {
        public int code { get; set; }

        public string msg { get; set; }
    }
}
