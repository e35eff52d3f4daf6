/*
 * Wraps one string in a property named key, which is lowercase unlike the other holders.
 */
namespace WMS.Core.Lang
{
    public class LangKey
    {
        public string key { get; set; }
    }



}
