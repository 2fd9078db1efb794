using System.Collections.Generic;

namespace alrevan.Theme.Template
{
    /// <summary>
    /// 列表页模板接口
    /// </summary>
    public interface ITemplateList
    {
        /// <summary>
        /// 第一页URL
        /// </summary>
        string FirstUrl { get; }
        /// <summary>
        /// 最后一页URL
        /// </summary>
        string LastUrl { get; }
        /// <summary>
        /// 下一页URL
        /// </summary>
        string NextUrl { get; }
        /// <summary>
        /// 页数
        /// </summary>
        int PageCount { get; }
        /// <summary>
        /// 当前页数
        /// </summary>
        int PageIndex { get; }
        /// <summary>
        /// 页大小
        /// </summary>
        int PageSize { get; }
        /// <summary>
        /// 上一页URL
        /// </summary>
        string PrevUrl { get; }
        /// <summary>
        /// 记录数
        /// </summary>
        int RecordCount { get; }
        /// <summary>
        /// Template that owns this list.
        /// </summary>
        ITemplate Template { get; }
    }

    /// <summary>
    /// 列表页模板接口
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public interface ITemplateList<T> : ITemplateList
    {
        /// <summary>
        /// 当前集合
        /// </summary>
        List<T> List { get; }
    }
}
