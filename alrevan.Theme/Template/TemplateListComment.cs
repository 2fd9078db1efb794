/*
 * Generic paged comment list tied to one template. Subclasses supply GetList, and the List
 * property calls it once and caches the rows together with the total count. The page index and
 * page URLs are derived from the request's raw URL through Parser.LISTPROVIDER, and the page size
 * comes from an explicit setter or the site setting. PageCount is computed from RecordCount, which
 * stays 0 until List has been read, so PageCount, LastUrl and NextUrl should be read after List.
 * Clear drops the cached rows so the next read queries again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using alrevan.BLL;
using alrevan.Model;
using alrevan.Common;
using alrevan.WebControls;

namespace alrevan.Theme.Template
{
    /// <summary>
    /// 评论列表模版
    /// </summary>
    /// <typeparam name="TTemplate"></typeparam>
    /// <typeparam name="TItem"></typeparam>
    public abstract class TemplateListComment<TTemplate,TItem>:ITemplateList<TItem> where TTemplate:Theme.Template.ITemplate
    {
        /// <summary>
        /// 模型列表
        /// </summary>
        private List<TItem> list;

        /// <summary>
        /// 模版实例
        /// </summary>
        private TTemplate _Template;

        /// <summary>
        /// 总记录数
        /// </summary>
        private int _RecordCount;

        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="recordCount">总记录数</param>
        /// <returns></returns>
        protected abstract List<TItem> GetList(ref int recordCount);

        /// <summary>
        /// 初始化一个TemplateListComment类的实例
        /// </summary>
        /// <param name="template">模版实例</param>
        public TemplateListComment(TTemplate template)
        {
            this.Template = template;
        }

        #region ITemplateList Members

        /// <summary>
        /// 获取模版实例
        /// </summary>
        public TTemplate Template
        {
            get { return _Template; }
            private set { _Template = value; }
        }

        /// <summary>
        /// 获取列表
        /// </summary>
        public List<TItem> List
        {
            get
            {
                // The query runs at most once until Clear. An empty list is cached too, but a null
                // result from GetList leaves the cache empty, so the next read queries again.
                if (list == null)
                {
                    int recordCount = 0;
                    list = GetList(ref recordCount);
                    // RecordCount is only ever set here, so it reflects the most recent query.
                    RecordCount = recordCount;
                }
                return list;
            }
        }

        /// <summary>
        /// 第一页地址
        /// </summary>
        public string FirstUrl { get { return alrevan.Theme.Parser.LISTPROVIDER.GetFirstUrl(this.Template.Request.RawUrl); } }

        /// <summary>
        /// 最后一页页码
        /// </summary>
        public string LastUrl { get { return alrevan.Theme.Parser.LISTPROVIDER.GetLastUrl(this.Template.Request.RawUrl, PageCount); } }

        /// <summary>
        /// 上一页页码
        /// </summary>
        public string PrevUrl { get { return alrevan.Theme.Parser.LISTPROVIDER.GetPrevUrl(this.Template.Request.RawUrl); } }

        /// <summary>
        /// 下一页页码
        /// </summary>
        public string NextUrl { get { return alrevan.Theme.Parser.LISTPROVIDER.GetNextUrl(this.Template.Request.RawUrl, PageCount); } }

        /// <summary>
        /// 页数
        /// </summary>
        public int PageCount { get { return (int)Math.Ceiling((double)RecordCount / (double)PageSize); } }

        /// <summary>
        /// 页码
        /// </summary>
        public int PageIndex { get { return alrevan.Theme.Parser.LISTPROVIDER.GetPageIndex(this.Template.Request.RawUrl); } }

        /// <summary>
        /// 页大小
        /// </summary>
        private int pageSize = 0;

        /// <summary>
        /// An assigned positive value wins; otherwise the setting's CommentPageSize is used,
        /// floored at 1 so that PageCount never divides by zero. E.g. a setting of 0 gives size 1;
        /// a setting of 20 with 45 comments gives PageCount = ceil(45/20) = 3.
        /// </summary>
        public virtual int PageSize
        {
            get
            {
                if (pageSize > 0) return pageSize;
                alrevan.BLL.Setting bll = new alrevan.BLL.Setting();
                Model.Setting setting = bll.Get();
                // The setting is fetched again on every read when no size was assigned, because
                // the result is not stored in pageSize.
                return Math.Max(setting.CommentPageSize, 1);
            }
            set { pageSize = value; }
        }

        /// <summary>
        /// 总记录数
        /// </summary>
        public int RecordCount
        {
            get { return _RecordCount; }
            private set { _RecordCount = value; }
        }

        /// <summary>
        /// 获取模版实例
        /// </summary>
        alrevan.Theme.Template.ITemplate ITemplateList.Template { get { return this.Template; } }

        #endregion

        /// <summary>
        /// 销毁资源
        /// </summary>
        public void Clear()
        {
            // Only the cached rows are dropped; RecordCount keeps its old value until List is read
            // again.
            this.list = null;
        }
    }
}
