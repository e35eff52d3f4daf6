using System;

namespace WMS.Core.Attributes
{
    /// <summary>
    /// 标记不作为请求参数的属性
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PreventAttribute : Attribute
    {
    }
}
