/*
 * Wraps two independent strings, KeyWord1 and KeyWord2, both null until set.
 */
namespace WMS.Core.Lang;

public class TwoKeyLang
{
    public string KeyWord1 { get; set; }
    public string KeyWord2 { get; set; }
}
