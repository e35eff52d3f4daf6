/*
 * Wraps a single string, KeyWord, which has no default and so starts as null.
 */
namespace WMS.Core.Lang;

public class OneKeyLang
{
    public string KeyWord { get; set; }
}
