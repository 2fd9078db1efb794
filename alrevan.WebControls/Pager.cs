/*
 * Renders a paging bar as a ul whose li items link to page numbers, with optional first, previous,
 * next and last links and a leading and a trailing text item. Settings live in ViewState. In Post
 * mode the current page is kept in ViewState, and links are postback scripts that come back
 * through RaisePostBackEvent into the PageIndex setter, which raises the cancelable
 * PageIndexChanging and then PageIndexChanged. In Get mode links rewrite one query-string
 * argument, and the page is read from the request. Rendering runs RenderBeginTag, RenderContents
 * (which windows the page numbers through GetPageList) and RenderEndTag, and four lazily made
 * Style objects are saved with the base state in a five-slot array.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Resources;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using alrevan.Common;
using System.Web;
using System.Text.RegularExpressions;

namespace alrevan.WebControls {
    /// <summary>
    /// Immutable pair of a page number and the link that leads to it, produced by GetPageList and
    /// written out by RenderContents.
    /// </summary>
    public class PageItem {
        private int index;
        private string url;

        public PageItem(int index, string url) {
            this.Index = index;
            this.Url = url;
        }

        public int Index {
            get {
                return index;
            }
            private set {
                index = value;
            }
        }

        public string Url {
            get {
                return url;
            }
            private set {
                url = value;
            }
        }
    }

    /// <summary>
    /// Post makes links postback scripts and keeps the page in ViewState; Get makes links that set
    /// a query-string argument and reads the page from the request.
    /// </summary>
    public enum PageMode {
        Post,
        Get
    }

    /// <summary>
    /// Maps a page number to its link; GetPageList calls it for each listed page except page 1.
    /// </summary>
    public delegate string PageUrlCallback(int index);

    [DefaultEvent("PageIndexChanged")]
    [PersistChildren(false)]
    [ParseChildren(true)]
    [ToolboxData("<{0}:Pager runat=\"server\" PageSize=\"25\"></{0}:Pager>")]
    [Designer(typeof(Pager.Designer))]
    public class Pager : WebControl, IPostBackEventHandler {
        /// <summary>
        /// Render writes nothing while RecordCount / PageSize is 0, so for the preview an empty
        /// RecordCount is swapped for five pages' worth, the HTML is taken, and the old value is
        /// put back so the stored property is unchanged. For example, PageSize 25 and RecordCount 0
        /// preview as 125 records, which is 5 pages.
        /// </summary>
        private class Designer : ControlDesigner {
            public override string GetDesignTimeHtml() {
                Pager p = (Pager)this.Component;
                int rc = p.RecordCount;
                if(rc <= 0) p.RecordCount = p.PageSize * 5;
                string html = base.GetDesignTimeHtml();
                p.RecordCount = rc;
                return html;
            }
        }

        /// <summary>
        /// Handlers may set Cancel to stop the PageIndex setter from storing the new value and
        /// raising PageIndexChanged.
        /// </summary>
        public delegate void PageIndexChangingEventHandler(object sender, System.ComponentModel.CancelEventArgs e);

        /// <summary>
        /// Key for the handler in the control's Events list; being static, it is one shared key per
        /// event for all instances.
        /// </summary>
        private static readonly object eventPageIndexChanging = new object();

        [WebCategory("Action")]
        public event PageIndexChangingEventHandler PageIndexChanging {
            add {
                this.Events.AddHandler(eventPageIndexChanging, value);
            }
            remove {
                this.Events.RemoveHandler(eventPageIndexChanging, value);
            }
        }

        /// <summary>
        /// Raised by the PageIndex setter before storing; the setter reads e.Cancel after all
        /// handlers have run.
        /// </summary>
        protected virtual void OnPageIndexChanging(System.ComponentModel.CancelEventArgs e) {
            PageIndexChangingEventHandler handler = (PageIndexChangingEventHandler)Events[eventPageIndexChanging];
            if(handler != null) handler(this, e);
        }

        private static readonly object eventPageIndexChanged = new object();

        [WebSysDescription("GridView_OnPageIndexChanged")]
        [WebCategory("Action")]
        public event EventHandler PageIndexChanged {
            add {
                this.Events.AddHandler(eventPageIndexChanged, value);
            }
            remove {
                this.Events.RemoveHandler(eventPageIndexChanged, value);
            }
        }

        /// <summary>
        /// Raised by the PageIndex setter only after the new value was stored.
        /// </summary>
        protected virtual void OnPageIndexChanged(EventArgs e) {
            EventHandler handler = (EventHandler)Events[eventPageIndexChanged];
            if(handler != null) handler(this, e);
        }

        /// <summary>
        /// Created on first access by their properties; the render code reads these fields
        /// directly, so rendering never creates a Style that was never set.
        /// </summary>
        private Style pageStyle;
        private Style pageSelectedStyle;
        private Style startTextStyle;
        private Style endTextStyle;

        [DefaultValue(PageMode.Post)]
        [WebCategory("Paging")]
        public PageMode PageMode {
            get {
                object pm = ViewState["PageMode"];
                if(pm != null) return (PageMode)pm;
                return PageMode.Post;
            }
            set {
                ViewState["PageMode"] = value;
            }
        }

        /// <summary>
        /// Name of the query-string argument used in Get mode, both when reading PageIndex and when
        /// building links.
        /// </summary>
        [DefaultValue("page")]
        [WebCategory("Paging")]
        public string ArgName {
            get {
                object s = ViewState["ArgName"];
                if(s != null) return (string)s;
                return "page";
            }
            set {
                ViewState["ArgName"] = value;
            }
        }

        [WebCategory("Paging"),
        DefaultValue(""),
        WebSysDescription("PagerSettings_FirstPageText"),
        Themeable(true)]
        public String FirstPageText {
            get {
                object s = ViewState["FirstPageText"];
                if(s != null) return (string)s;
                return "";
            }
            set {
                ViewState["FirstPageText"] = value;
            }
        }

        [WebCategory("Paging"),
        DefaultValue(""),
        WebSysDescription("PagerSettings_LastPageText"),
        Themeable(true)]
        public String LastPageText {
            get {
                object s = ViewState["LastPageText"];
                if(s != null) return (string)s;
                return "";
            }
            set {
                ViewState["LastPageText"] = value;
            }
        }

        [WebCategory("Paging"),
        DefaultValue(""),
        WebSysDescription("PagerSettings_NextPageText"),
        Themeable(true)]
        public String NextPageText {
            get {
                object s = ViewState["NextPageText"];
                if(s != null) return (string)s;
                return "";
            }
            set {
                ViewState["NextPageText"] = value;
            }
        }

        [WebCategory("Paging"),
        DefaultValue(""),
        WebSysDescription("PagerSettings_PreviousPageText"),
        Themeable(true)]
        public string PreviousPageText {
            get {
                object s = ViewState["PreviousPageText"];
                if(s != null) return (string)s;
                return "";
            }
            set {
                ViewState["PreviousPageText"] = value;
            }
        }

        /// <summary>
        /// Format string for each page-number button, with {0} as the page number; RenderContents
        /// uses "{0}" when this is blank.
        /// </summary>
        [WebCategory("Paging"),
        DefaultValue(""),
        Themeable(true)
        ]
        public string ButtonFormat {
            get {
                object s = ViewState["ButtonFormat"];
                if(s != null) return (string)s;
                return "";
            }
            set {
                ViewState["ButtonFormat"] = value;
            }
        }

        /// <summary>
        /// Written in its own li at the start of the list and formatted with {0} as RecordCount,
        /// {1} as PageIndex and {2} as PageCount; EndText uses the same arguments at the end of the
        /// list.
        /// </summary>
        [WebCategory("Paging"),
        DefaultValue(""),
        Themeable(true)
        ]
        public string StartText {
            get {
                object s = ViewState["StartText"];
                if(s != null) return (string)s;
                return "";
            }
            set {
                ViewState["StartText"] = value;
            }
        }

        [WebCategory("Paging"),
        DefaultValue(""),
        Themeable(true)
        ]
        public string EndText {
            get {
                object s = ViewState["EndText"];
                if(s != null) return (string)s;
                return "";
            }
            set {
                ViewState["EndText"] = value;
            }
        }

        /// <summary>
        /// Size of the page-number window built by GetPageList; 0 gives no number buttons, leaving
        /// only the first, previous, next and last links.
        /// </summary>
        [DefaultValue(10)]
        [WebCategory("Paging"),
        WebSysDescription("PagerSettings_PageButtonCount"),
        Themeable(true)]
        public int PageButtonCount {
            get {
                object pbc = ViewState["PageButtonCount"];
                if(pbc != null) return (int)pbc;
                return 10;
            }
            set {
                if(value < 0) throw new ArgumentOutOfRangeException("PageButtonCount");
                ViewState["PageButtonCount"] = value;
            }
        }

        [DefaultValue(0)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [WebCategory("Paging")]
        public int PageCount {
            // Ceiling division: 51 records at 25 per page is 2.04, rounded up to 3, and 0 records
            // give 0. The PageSize setter rejects values below 1, so a set value never divides by
            // zero.
            get {
                return (int)Math.Ceiling((double)RecordCount / PageSize);
            }
        }

        [DefaultValue(1)]
        [WebSysDescription("GridView_PageIndex"),
        Themeable(false)]
        [WebCategory("Paging")]
        public int PageIndex {
            get {
                // In Get mode the value comes only from the request and ViewState is ignored.
                // int.TryParse leaves 0 for a missing or non-numeric argument, and any result of 0
                // or less becomes 1. The value is not capped to PageCount here; RenderContents
                // does that.
                if(this.PageMode == PageMode.Get) {
                    int p;
                    int.TryParse(Page.Request.QueryString[ArgName], out p);
                    if(p <= 0) p = 1;
                    return p;
                }
                object pi = ViewState["PageIndex"];
                if(pi != null) return (int)pi;
                return 1;
            }
            set {
                if(value < 1) throw new ArgumentOutOfRangeException("PageIndex");
                // Compared against the getter, so in Get mode this is the query-string page;
                // setting the current value raises no events.
                if(value != PageIndex) {
                    CancelEventArgs e = new CancelEventArgs();
                    this.OnPageIndexChanging(e);
                    if(!e.Cancel) {
                        // While PageMode is Get, the getter returns before reading this stored
                        // value.
                        ViewState["PageIndex"] = value;
                        OnPageIndexChanged(EventArgs.Empty);
                    }
                }
            }
        }

        [DefaultValue(25)]
        [WebSysDescription("GridView_PageSize"),
      Themeable(true)]
        [WebCategory("Paging")]
        public int PageSize {
            get {
                object ps = ViewState["PageSize"];
                if(ps != null) return (int)ps;
                // 25 when unset, as the DefaultValue attribute and ToolboxData say, since the
                // designer leaves that value out of the markup.
                return 25;
            }
            set {
                if(value < 1) throw new ArgumentOutOfRangeException("PageSize");
                ViewState["PageSize"] = value;
            }
        }

        [Browsable(false)]
        [DefaultValue(0)]
        [Themeable(false)]
        [WebCategory("Paging")]
        public int RecordCount {
            get {
                object rc = ViewState["RecordCount"];
                if(rc != null) return (int)rc;
                return 0;
            }
            set {
                if(value < 0) throw new ArgumentOutOfRangeException("RecordCount");
                ViewState["RecordCount"] = value;
            }
        }

        /// <summary>
        /// Builds a window of at most buttonCount consecutive pages around pageIndex, clipped to
        /// 1..pageCount. Once pageIndex passes half the count, the window ends half a count after
        /// it. With 10 buttons and 20 pages, page 3 gives 1..10, page 12 gives 8..17, and page 19
        /// gives 11..20 (end 24 clipped to 20). With 4 pages, end is 4 and start -5 becomes 1. Page
        /// 1 gets firstUrl and every other page gets callBack(i), while a buttonCount of 0 yields
        /// an empty list.
        /// </summary>
        public static List<PageItem> GetPageList(int buttonCount, int pageIndex, int pageCount, string firstUrl, PageUrlCallback callBack) {
            int end = buttonCount;
            if(pageIndex > buttonCount / 2) {
                int half = buttonCount / 2;
                end = pageIndex + half;
                if(end > pageCount) end = pageCount;
            }
            else {
                if(end > pageCount) end = pageCount;
            }
            // Start is counted back from end, so the window stays full next to the last page.
            int start = end - buttonCount + 1;
            if(start <= 0) start = 1;

            List<PageItem> list = new List<PageItem>();
            for(int i = start; i <= end; i++) {
                if(i == 1)
                    list.Add(new PageItem(i, firstUrl));
                else
                    list.Add(new PageItem(i, callBack(i)));
            }
            return list;
        }

        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DefaultValue("")]
        [WebCategory("Styles")]
        [WebSysDescription("WebControl_PagerStyle")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Style PageStyle {
            // Created lazily; if ViewState tracking has already begun, the new Style starts
            // tracking too, so changes made to it afterwards are saved. The other three style
            // properties follow the same pattern.
            get {
                if(pageStyle == null) {
                    pageStyle = new Style();
                    if(IsTrackingViewState)
                        ((IStateManager)pageStyle).TrackViewState();
                }
                return pageStyle;
            }
        }

        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DefaultValue("")]
        [WebCategory("Styles")]
        [WebSysDescription("WebControl_PagerStyle")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Style PageSelectedStyle {
            get {
                if(pageSelectedStyle == null) {
                    pageSelectedStyle = new Style();
                    if(IsTrackingViewState)
                        ((IStateManager)pageSelectedStyle).TrackViewState();
                }
                return pageSelectedStyle;
            }
        }

        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DefaultValue("")]
        [WebCategory("Styles")]
        [WebSysDescription("WebControl_PagerStyle")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Style StartTextStyle {
            get {
                if(startTextStyle == null) {
                    startTextStyle = new Style();
                    if(IsTrackingViewState)
                        ((IStateManager)startTextStyle).TrackViewState();
                }
                return startTextStyle;
            }
        }

        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DefaultValue("")]
        [WebCategory("Styles")]
        [WebSysDescription("WebControl_PagerStyle")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Style EndTextStyle {
            get {
                if(endTextStyle == null) {
                    endTextStyle = new Style();
                    if(IsTrackingViewState)
                        ((IStateManager)endTextStyle).TrackViewState();
                }
                return endTextStyle;
            }
        }

        /// <summary>
        /// The control's outer tag is ul, so every item written below is an li.
        /// </summary>
        public Pager() : base(HtmlTextWriterTag.Ul) { }

        /// <summary>
        /// Receives the argument that GetPageUrl puts in the postback link in Post mode, which is
        /// the page number as text. A non-numeric argument throws from int.Parse, and a value below
        /// 1 throws from the PageIndex setter.
        /// </summary>
        void IPostBackEventHandler.RaisePostBackEvent(string eventArgument) {
            PageIndex = int.Parse(eventArgument);
        }

        protected override void Render(HtmlTextWriter writer) {
            // Integer division: 24 records at 25 per page give 0 and nothing at all is written,
            // while 25 or more records give at least 1 and the whole control renders.
            if((this.RecordCount / this.PageSize) > 0)
                base.Render(writer);
        }

        private string GetPageUrl(int index) {
            if(this.PageMode == PageMode.Get) {
                var arg = this.ArgName;
                // Strips the query from the raw URL, since the pattern runs from the first '?' to
                // the end.
                var path = System.Text.RegularExpressions.Regex.Replace(this.Page.Request.RawUrl, @"\?.*?$", "", System.Text.RegularExpressions.RegexOptions.Compiled);
                // Leading and trailing '&' are trimmed, so a query of only separators takes the
                // plain branch and an appended argument gets no doubled separator.
                var query = this.Page.ClientQueryString.Trim('&');
                if(!Text.IsNullOrWhiteSpace(query)) {
                    bool found = false;
                    MatchEvaluator evaluator = match => {
                        found = true;
                        return match.Result("$1") + arg + "=" + index + match.Result("$2");
                    };
                    // The match takes in the leading and trailing separators, and the evaluator
                    // writes them back with the new value. The found flag records whether the argument
                    // already existed, so it is replaced and not appended twice. The match ignores
                    // case.
                    query = Regex.Replace(query, @"(^|&)" + Regex.Escape(arg) + @"=.*?(&|$)", evaluator, RegexOptions.IgnoreCase | RegexOptions.Compiled);
                    // For example, query "a=1&page=3&b=2" with ArgName "page" and index 5 becomes
                    // "a=1&page=5&b=2", because the lazy value stops at the first '&'; query "a=1"
                    // becomes "a=1&page=5".
                    if(found)
                        return path + "?" + query;
                    else
                        return path + "?" + query + "&" + arg + "=" + index;
                }
                else
                    return path + "?" + arg + "=" + index;
            }
            else {
                // In Post mode the link is a javascript postback aimed at this control with the
                // page number as its argument, and it ends in RaisePostBackEvent.
                return this.Page.ClientScript.GetPostBackClientHyperlink(this, index.ToString());
            }
        }

        public override void RenderBeginTag(HtmlTextWriter writer) {
            // The opening ul comes first, so the start text becomes its first li; its style
            // attributes are added before the li begins and so land on the li.
            base.RenderBeginTag(writer);
            var text = this.StartText;
            if(!Text.IsNullOrWhiteSpace(text)) {
                if(startTextStyle != null) startTextStyle.AddAttributesToRender(writer);
                writer.RenderBeginTag(HtmlTextWriterTag.Li);
                writer.Write(text, this.RecordCount, this.PageIndex, this.PageCount);
                writer.RenderEndTag();
            }
        }

        protected override void RenderContents(HtmlTextWriter writer) {
            var pageIndex = this.PageIndex;
            var pageCount = this.PageCount;
            var pageButtonCount = this.PageButtonCount;

            // A PageIndex above the last page, such as page=99 in the query with 4 pages, renders
            // as page 4.
            if(pageIndex > pageCount) pageIndex = pageCount;

            // GetPageUrl(1) is passed separately as the link for page 1, and the callback builds
            // the rest.
            var pageList = GetPageList(pageButtonCount, pageIndex, pageCount, GetPageUrl(1), new PageUrlCallback(GetPageUrl));
            var pageFormat = this.ButtonFormat;
            if(pageFormat.Trim().Length == 0) pageFormat = "{0}";

            // First and previous links appear only past page 1, and the previous text is formatted
            // with {0} as the target page.
            if(pageIndex > 1) {
                var firstPageText = this.FirstPageText;
                if(!Text.IsNullOrWhiteSpace(firstPageText)) {
                    writer.RenderBeginTag(HtmlTextWriterTag.Li);
                    // Added after the li has begun, so these attributes, together with the href,
                    // go on the a element rather than on the li.
                    if(pageStyle != null) pageStyle.AddAttributesToRender(writer);
                    writer.AddAttribute(HtmlTextWriterAttribute.Href, GetPageUrl(1));
                    writer.RenderBeginTag(HtmlTextWriterTag.A);
                    writer.Write(firstPageText);
                    writer.RenderEndTag();
                    writer.RenderEndTag();
                }

                var prevPageText = this.PreviousPageText;
                if(!Text.IsNullOrWhiteSpace(prevPageText)) {
                    var index = pageIndex - 1;
                    writer.RenderBeginTag(HtmlTextWriterTag.Li);
                    if(pageStyle != null) pageStyle.AddAttributesToRender(writer);
                    writer.AddAttribute(HtmlTextWriterAttribute.Href, GetPageUrl(index));
                    writer.RenderBeginTag(HtmlTextWriterTag.A);
                    writer.Write(prevPageText, index);
                    writer.RenderEndTag();
                    writer.RenderEndTag();
                }
            }

            // Each window page other than the current one is a link. The current page is a span
            // with no link, styled by PageSelectedStyle if it exists and otherwise by PageStyle.
            foreach(var item in pageList) {
                if(item.Index != pageIndex) {
                    writer.RenderBeginTag(HtmlTextWriterTag.Li);
                    if(pageStyle != null) pageStyle.AddAttributesToRender(writer);
                    writer.AddAttribute(HtmlTextWriterAttribute.Href, item.Url);
                    writer.RenderBeginTag(HtmlTextWriterTag.A);
                    writer.Write(pageFormat, item.Index);
                    writer.RenderEndTag();
                    writer.RenderEndTag();
                }
                else {
                    writer.RenderBeginTag(HtmlTextWriterTag.Li);
                    if(this.pageSelectedStyle != null)
                        this.pageSelectedStyle.AddAttributesToRender(writer);
                    else if(this.pageStyle != null)
                        this.pageStyle.AddAttributesToRender(writer);
                    writer.RenderBeginTag(HtmlTextWriterTag.Span);
                    writer.Write(pageFormat, item.Index);
                    writer.RenderEndTag();
                    writer.RenderEndTag();
                }
            }

            // Next and last links appear only before the last page; the next text gets {0} as the
            // following page and the last text gets {0} as PageCount.
            if(pageIndex < pageCount) {
                var nextPageText = this.NextPageText;
                if(!Text.IsNullOrWhiteSpace(nextPageText)) {
                    var index = pageIndex + 1;
                    writer.RenderBeginTag(HtmlTextWriterTag.Li);
                    if(pageStyle != null) pageStyle.AddAttributesToRender(writer);
                    writer.AddAttribute(HtmlTextWriterAttribute.Href, GetPageUrl(index));
                    writer.RenderBeginTag(HtmlTextWriterTag.A);
                    writer.Write(nextPageText, index);
                    writer.RenderEndTag();
                    writer.RenderEndTag();
                }

                var lastPageText = this.LastPageText;
                if(!Text.IsNullOrWhiteSpace(lastPageText)) {
                    writer.RenderBeginTag(HtmlTextWriterTag.Li);
                    if(pageStyle != null) pageStyle.AddAttributesToRender(writer);
                    writer.AddAttribute(HtmlTextWriterAttribute.Href, GetPageUrl(pageCount));
                    writer.RenderBeginTag(HtmlTextWriterTag.A);
                    writer.Write(lastPageText, pageCount);
                    writer.RenderEndTag();
                    writer.RenderEndTag();
                }
            }

            // Any child controls render after the generated items.
            base.RenderContents(writer);
        }

        public override void RenderEndTag(HtmlTextWriter writer) {
            // The end text li is written before the closing ul, and as with the start text, its
            // style goes on the li.
            var text = this.EndText;
            if(!Text.IsNullOrWhiteSpace(text)) {
                if(endTextStyle != null) endTextStyle.AddAttributesToRender(writer);
                writer.RenderBeginTag(HtmlTextWriterTag.Li);
                writer.Write(text, this.RecordCount, this.PageIndex, this.PageCount);
                writer.RenderEndTag();
            }
            base.RenderEndTag(writer);
        }

        /// <summary>
        /// Reads the five-slot array written by SaveViewState in the same order: base state,
        /// PageStyle, PageSelectedStyle, StartTextStyle, EndTextStyle. The properties, not the
        /// fields, are used, so a Style is created for any slot that holds state.
        /// </summary>
        protected override void LoadViewState(object savedState) {
            if(savedState != null) {
                object[] states = (object[])savedState;
                if(states[0] != null) base.LoadViewState(states[0]);
                if(states[1] != null) ((IStateManager)this.PageStyle).LoadViewState(states[1]);
                if(states[2] != null) ((IStateManager)this.PageSelectedStyle).LoadViewState(states[2]);
                if(states[3] != null) ((IStateManager)this.StartTextStyle).LoadViewState(states[3]);
                if(states[4] != null) ((IStateManager)this.EndTextStyle).LoadViewState(states[4]);
            }
        }

        /// <summary>
        /// Styles that already exist start tracking here; ones created later start in their
        /// property getters.
        /// </summary>
        protected override void TrackViewState() {
            base.TrackViewState();
            if(this.pageStyle != null) ((IStateManager)this.pageStyle).TrackViewState();
            if(this.pageSelectedStyle != null) ((IStateManager)this.pageSelectedStyle).TrackViewState();
            if(this.startTextStyle != null) ((IStateManager)this.startTextStyle).TrackViewState();
            if(this.endTextStyle != null) ((IStateManager)this.endTextStyle).TrackViewState();
        }

        /// <summary>
        /// A null slot means that Style was never created, and the slot order must match
        /// LoadViewState.
        /// </summary>
        protected override object SaveViewState() {
            return new object[] {
                base.SaveViewState(),
                this.pageStyle == null ? null : ((IStateManager)this.pageStyle).SaveViewState(),
                this.pageSelectedStyle == null ? null : ((IStateManager)this.pageSelectedStyle).SaveViewState(),
                this.startTextStyle == null ? null : ((IStateManager)this.startTextStyle).SaveViewState(),
                this.endTextStyle == null ? null : ((IStateManager)this.endTextStyle).SaveViewState()
            };
        }
    }
}
