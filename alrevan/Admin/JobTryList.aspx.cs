/*
 * Admin page listing job applications, filtered by applicant name, job name and contact text and
 * paged by the pager control. PageBind builds a query from whichever text boxes are filled, asks
 * the business layer for one page plus the total row count, and binds the repeater. Search, page
 * change and delete each call PageBind again. The Eval properties are read by the repeater
 * template for each row; they HTML-encode the value and mark the search term inside it.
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
    public partial class JobTryList : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // On postbacks the repeater is rebuilt only by the event handlers, each of which calls
            // PageBind.
            if (!IsPostBack)
            {
                PageBind();
            }
        }

        private void PageBind()
        {
            var total = 0;

            var bll = new JobTry();
            // Each filled box adds one And().Like condition; an empty or blank box adds no
            // condition, so with all three blank every application is listed.
            var where = DbBase.GetQuery();

            var realName = txtRealName.Text;
            // The columns are table-qualified because the list joins applications with jobs, and
            // both tables are named here.
            if (!Text.IsNullOrWhiteSpace(realName)) where.And().Like("alrevan_JobTry.RealName", realName);

            var jobName = txtJobName.Text;
            if (!Text.IsNullOrWhiteSpace(jobName)) where.And().Like("alrevan_Job.Name", jobName);

            var contact = txtContact.Text;
            if (!Text.IsNullOrWhiteSpace(contact)) where.And().Like("alrevan_JobTry.Contact", contact);

            // total is filled by reference with the count of all matches, not only this page, and
            // is then used as the pager's record count; higher TryIDs come first.
            rptList.DataSource = bll.GetList(ref total, pager.PageSize, pager.PageIndex, where, "ORDER BY alrevan_JobTry.TryID DESC");
            rptList.DataBind();

            pager.RecordCount = total;
        }

        protected string EvalRealName
        {
            get
            {
                var key = txtRealName.Text;
                var name = Text.HtmlEncode(Utils.Eval<string>(this, "RealName"));
                // The key is encoded the same way as the value, so a term containing characters
                // such as < still matches the encoded text it is highlighted in.
                return Text.IsNullOrWhiteSpace(key) ? name : Text.Highlight(name, Text.HtmlEncode(key), "background:yellow;color:red;");
            }
        }

        protected string EvalJobName
        {
            get
            {
                var key = txtJobName.Text;
                var name = Text.HtmlEncode(Utils.Eval<string>(this, "JobName"));
                return Text.IsNullOrWhiteSpace(key) ? name : Text.Highlight(name, Text.HtmlEncode(key), "background:yellow;color:red;");
            }
        }

        protected string EvalContact
        {
            get
            {
                var key = txtContact.Text;
                var contact = Text.HtmlEncode(Utils.Eval<string>(this, "Contact"));
                return Text.IsNullOrWhiteSpace(key) ? contact : Text.Highlight(contact, Text.HtmlEncode(key), "background:yellow;color:red;");
            }
        }

        protected string EvalAge
        {
            get
            {
                // Rows with no birthday show "-".
                var date = Utils.Eval<DateTime?>(this, "Bday");
                if (date == null) return "-";
                // Only the years are subtracted, so someone whose birthday is still to come this
                // year is shown one year older than they are.
                return (DateTime.Now.Year - date.Value.Year).ToString();
            }
        }

        protected void btnSearch_Click(object sender, EventArgs e)
        {
            PageBind();
        }

        protected void rptList_ItemCommand(object source, RepeaterCommandEventArgs e)
        {
            var bll = new JobTry();

            if (e.CommandName == "Del")
            {
                // CommandArgument carries the application ID set in the template.
                bll.Delete(Convert.ToInt32(e.CommandArgument));
                // The rebind after deletion reuses the current filter boxes and page index, so the
                // list updates in place.
                PageBind();

                Utils.ShowInfo(this, "删除应聘成功");
            }
        }

        protected void pager_PageIndexChanged(object sender, EventArgs e)
        {
            PageBind();
        }
    }
}
