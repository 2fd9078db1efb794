/*
 * Gives list templates cached access to the current page of items, plus the paging figures and
 * links that a template needs. List caches whatever the subclass's GetList returns, and it takes
 * the total from GetList's ref argument. Clear drops both so the next render reloads them. The
 * page index and URLs come from the request's raw URL through the shared Parser.LISTPROVIDER.
 */
using System;
using System.Collections.Generic;

namespace alrevan.Theme.Template
{
    /// <summary>
    /// 分页列表模板基类：页码与翻页地址来自 Parser.LISTPROVIDER，页大小默认为网站配置的 PageSize
    /// </summary>
    public abstract class TemplateList<TItem> : TemplateBase, ITemplateList<TItem>
    {
        private List<TItem> list;
        private int recordCount;
        private int pageSize;

        protected abstract List<TItem> GetList(ref int recordCount);

        /// <summary>
        /// 当前页集合（读取一次，Clear 后重新读取）
        /// </summary>
        public List<TItem> List
        {
            get
            {
                // A null result is not cached, so GetList runs again on the next read.
                if (list == null)
                {
                    int count = 0;
                    list = GetList(ref count);
                    recordCount = count;
                }
                return list;
            }
        }

        public int RecordCount
        {
            // Reading List first makes sure GetList has run and set recordCount. A null list
            // reports 0.
            get { return List == null ? 0 : recordCount; }
        }

        public virtual int PageSize
        {
            // A value above 0 set by a subclass or caller wins. Otherwise the site setting is
            // used, floored at 1 so PageCount never divides by zero.
            get { return pageSize > 0 ? pageSize : Math.Max(Setting.PageSize, 1); }
            set { pageSize = value; }
        }

        public int PageIndex { get { return Parser.LISTPROVIDER.GetPageIndex(Request.RawUrl); } }
        /// <summary>
        /// Example: 21 records at page size 10 give ceil(2.1) = 3 pages; 0 records give 0 pages.
        /// </summary>
        public int PageCount { get { return (int)Math.Ceiling((double)RecordCount / PageSize); } }
        public virtual string FirstUrl { get { return Parser.LISTPROVIDER.GetFirstUrl(Request.RawUrl); } }
        public virtual string LastUrl { get { return Parser.LISTPROVIDER.GetLastUrl(Request.RawUrl, PageCount); } }
        public virtual string PrevUrl { get { return Parser.LISTPROVIDER.GetPrevUrl(Request.RawUrl); } }
        public virtual string NextUrl { get { return Parser.LISTPROVIDER.GetNextUrl(Request.RawUrl, PageCount); } }

        ITemplate ITemplateList.Template { get { return this; } }

        public override void Clear()
        {
            // Both cached values are reset together, so the shared instance starts its next render
            // with no stale page or total.
            list = null;
            recordCount = 0;
            base.Clear();
        }
    }
}
