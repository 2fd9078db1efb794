/*
 * Admin page listing posts, filtered by title text, category and enabled state, and paged. On
 * first load, ControlBind fills the category dropdown and then PageBind builds the query and binds
 * one page to the repeater. Search, paging, delete and enable-toggle commands each rebind with the
 * current filters. EvalTitle renders each row's title HTML-encoded, with the search term
 * highlighted and the post's own title style wrapped around it.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using alrevan.BLL;
using alrevan.DBUtility;
using alrevan.Common;
using alrevan.WebControls;

namespace alrevan.Admin
{
    public partial class PostList : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // The dropdown must be filled before PageBind, because PageBind reads its selected
                // value as a filter.
                ControlBind();
                PageBind();
            }
        }

        private void ControlBind()
        {
            var bll = new Category();
            dropCategoryID.DataValueField = "CategoryID";
            dropCategoryID.DataTextField = "Name";
            // Category IDs are bound as values and names as display text, which PageBind parses
            // back into an int.
            dropCategoryID.DataSource = bll.GetList(0);
            dropCategoryID.DataBind();
        }

        private void PageBind()
        {
            var total = 0;

            var bll = new Post();
            var where = DbBase.GetQuery();

            var title = txtTitle.Text;
            if (!Text.IsNullOrWhiteSpace(title)) where.And().Like("Title", title);

            // TryGet gives null when no usable selection parses, and a null value leaves out that
            // filter, so an "all" entry that does not parse filters nothing.
            var categoryID = Utils.TryGet(dropCategoryID, int.Parse);
            if (categoryID != null) where.And().Equal("CategoryID", categoryID);

            // The enabled dropdown works the same way, with values parsed as booleans.
            var enabled = Utils.TryGet(dropEnabled, bool.Parse);
            if (enabled != null) where.And().Equal("Enabled", enabled);

            // The filter conditions are joined with And, so only posts matching every chosen
            // filter are listed, highest PostID first.
            rptList.DataSource = bll.GetList(ref total, pager.PageSize, pager.PageIndex, where, "ORDER BY PostID DESC");
            rptList.DataBind();

            pager.RecordCount = total;
        }

        protected string EvalTitle
        {
            get
            {
                var key = txtTitle.Text;
                var title = Text.HtmlEncode(Utils.Eval<string>(this,"Title"));

                var bll = new Post();
                // The colour and style fields of the current row are turned into a CSS string; an
                // empty result means no wrapping span.
                var css = bll.GetCssStyle(Utils.Eval<string>(this, "TitleColor"), Utils.Eval<int>(this, "TitleStyle"));

                if (Text.IsNullOrWhiteSpace(key))
                {
                    return Text.IsNullOrWhiteSpace(css) ? title : "<span style=\"" + css + "\">" + title + "</span>";
                }
                else
                {
                    // Highlighting is applied inside the style span, so the highlight's own
                    // colours show over the title style.
                    return Text.IsNullOrWhiteSpace(css) ? Text.Highlight(title, Text.HtmlEncode(key), "background:yellow;color:red;") : "<span style=\"" + css + "\">" + Text.Highlight(title, Text.HtmlEncode(key), "background:yellow;color:red;") + "</span>";
                }
            }
        }

        protected void btnSearch_Click(object sender, EventArgs e)
        {
            PageBind();
        }

        protected void rptList_ItemCommand(object source, RepeaterCommandEventArgs e)
        {
            var bll = new Post();

            if (e.CommandName == "Del")
            {
                bll.Delete(Convert.ToInt32(e.CommandArgument));
                PageBind();

                Utils.ShowInfo(this, "删除文章成功");
            }
            else if (e.CommandName == "EnabledToggle")
            {
                // The post's enabled flag is switched in place rather than set to a chosen value,
                // so a repeated command switches it back.
                bll.EnabledToggle(Convert.ToInt32(e.CommandArgument));
                PageBind();

                Utils.ShowInfo(this, "切换文章状态成功");
            }
        }

        protected void pager_PageIndexChanged(object sender, EventArgs e)
        {
            PageBind();
        }
    }
}
