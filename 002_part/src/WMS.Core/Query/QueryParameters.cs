/*
 * Holds the paging and search values for a query, with defaults of page 0, 10 rows and no search
 * text. The setters store whatever values they are given.
 */
namespace WMS.Core.Query
{
    /// <summary>
    /// 查询条件的传递参数
    /// </summary>
    public class QueryParameters
    {
        /// <summary>
        /// 起始页码
        /// </summary>
        private int _pageIndex = 0;
        public int PageIndex
        {
            get
            {
                return _pageIndex;
            }
            set
            {
                _pageIndex = value;
            }
        }

        /// <summary>
        /// 每页显示条数
        /// </summary>
        private int _pageSize = 10;
        /// <summary>
        /// Virtual, which lets a subclass override the page size. BaseRequest sends PageIndex and
        /// PageSize even when they are 0, but omits Search when it is null or empty.
        /// </summary>
        public virtual int PageSize
        {
            get
            {
                return _pageSize;
            }
            set
            {
                _pageSize = value;
            }
        }

        /// <summary>
        /// 搜索条件
        /// </summary>
        public string? Search { get; set; }

     
        
    }
}
