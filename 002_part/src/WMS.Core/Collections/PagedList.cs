using System.Collections.Generic;

namespace WMS.Core.Collections
{
    /// <summary>
    /// 分页列表
    /// </summary>
    public class PagedList<T> : List<T>
    {
    }
}
