/*
 * Lists job postings page by page, with optional name and area filters, and lets rows be deleted
 * or switched between enabled and disabled. PageBind is the one path that queries the store. It
 * builds a condition from the two search boxes, asks for one page ordered by newest id first, and
 * passes the total count to the pager. The search, each row command and each page change call it
 * again. EvalName and EvalArea highlight the current search terms inside each bound row.
 */
using System;
using System.Web.UI.WebControls;
using alrevan.BLL;
using alrevan.Common;
using WEB = alrevan.WebControls;

namespace alrevan.Admin
{
    /// <summary>
    /// 管理职位 内容页
    /// </summary>
    public class JobList : System.Web.UI.Page
    {
        protected TextBox txtName;
        protected TextBox txtArea;
        protected Button btnSearch;
        protected WEB.Repeater rptList;
        protected WEB.Pager pager;

        /// <summary>
        /// 页面数据绑定
        /// </summary>
        private void PageBind()
        {
            int recordCount = 0;
            var bll = new BLL.Job();
            var where = DBUtility.DbBase.GetQuery();

            //职位搜索
            var search = txtName.Text;
            // Each non-blank box adds a Like condition joined by And, so both filters must match
            // when both are filled.
            if (!Text.IsNullOrWhiteSpace(search))
            {
                where.And().Like("Name", search);
            }

            search = txtArea.Text;
            if (!Text.IsNullOrWhiteSpace(search))
            {
                where.And().Like("Area", search);
            }

            // recordCount is filled by reference with the total number of matches, and the pager
            // needs that total to work out its pages.
            rptList.DataSource = bll.GetList(ref recordCount, pager.PageSize, pager.PageIndex, where, "ORDER BY JobID DESC");
            rptList.DataBind();
            pager.RecordCount = recordCount;
            
        }

        /// <summary>
        /// Repeater绑定的名称
        /// </summary>
        protected string EvalName
        {
            get
            {
                var search = txtName.Text;
                // The value and the search term are both HTML-encoded before highlighting, so they
                // are compared in the same form. For example, a search for R&D finds R&amp;D in
                // the encoded name.
                var name = Text.HtmlEncode(Utils.Eval<string>(this, "Name"));
                if (Text.IsNullOrWhiteSpace(search))
                {
                    return name;
                }
                return Text.Highlight(name, Text.HtmlEncode(search), "background:yellow;color:red;");
            }
        }
        /// <summary>
        /// Repeater绑定的地区
        /// </summary>
        protected string EvalArea
        {
            get
            {
                var search = txtArea.Text;
                var area = Text.HtmlEncode(Utils.Eval<string>(this, "Area"));
                if (Text.IsNullOrWhiteSpace(search))
                {
                    return area;
                }
                return Text.Highlight(area, Text.HtmlEncode(search), "background:yellow;color:red;");
            }
        }

        /// <summary>
        /// 页面加载过程中
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // On postbacks the list is restored from view state unless an event binds it again.
            if (!IsPostBack)
            {
                PageBind();
            }
        }

        /// <summary>
        /// 搜索职位
        /// </summary>
        protected void btnSearch_Click(object sender, EventArgs e)
        {
            PageBind();
        }

        /// <summary>
        /// 职位列表 行事件
        /// </summary>
        protected void rptList_ItemCommand(object source, RepeaterCommandEventArgs e)
        {
            var bll = new BLL.Job();

            //删除职位
            if (e.CommandName == "Del")
            {
                // CommandArgument carries the job id, and the list is bound again so the change
                // shows at once.
                bll.Delete(Convert.ToInt32(e.CommandArgument));
                PageBind();
                Utils.ShowInfo(this, "删除职位成功");
            }
            //反转是否启用
            else if (e.CommandName == "EnabledToggle")
            {
                bll.EnabledToggle(Convert.ToInt32(e.CommandArgument));
                PageBind();
                Utils.ShowInfo(this, "切换职位状态成功");
            }
        }
        /// <summary>
        /// 页码改变时
        /// </summary>
        protected void pager_PageIndexChanged(object sender, EventArgs e)
        {
            PageBind();
        }

    }
}
