/*
 * Shows the admin dashboard: site counts taken from the stored Setting record, server environment
 * details and database name, size and version. Buttons clear every entry in the runtime cache or
 * rerun the recount in one business class each. Only the actions that can change the Setting
 * figures rebind the labels afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using alrevan.Common;
using alrevan.DBUtility;

namespace alrevan.Admin
{
    public class Default : System.Web.UI.Page
    {
        protected Button btnClearCache;
        protected Button btnSettingSumup;
        protected Button btnCategorySumup;
        protected Button btnPostSumup;
        protected Button btnUserSumup;
        protected Button btnJobSumup;
        protected Button btnUpfileSumup;
        protected Label lblPostCount;
        protected Label lblCommentCount;
        protected Label lblUserCount;
        protected Label lblDatabase;
        protected Label lblUpfile;
        protected Label lblCreateDate;
        protected Label lblWebDir;
        protected Label lblVersion;
        protected Label lblServerName;
        protected Label lblCPU;
        protected Label lblOS;
        protected Label lblNet;
        protected Label lblServer;
        protected Label lblSQLServer;
        protected Label lblServerIP;

        /// <summary>
        /// Fills every label from three sources: Setting.Get(), the process environment and server
        /// variables, and a database handle that is opened only for this call. It runs on the first
        /// request and again after the handlers that change what it shows.
        /// </summary>
        private void PageBind()
        {
            var bll = new alrevan.BLL.Setting();
            var item = bll.Get();

            lblPostCount.Text = item.PostCount.ToString();
            lblCommentCount.Text = item.CommentCount.ToString();
            lblUserCount.Text = item.UserCount.ToString();
            // Shows the formatted total size followed by the file count in brackets.
            lblUpfile.Text = Utils.GetFileSize(item.UpfileSize) + " (" + item.UpfileCount + " 个文件)";
            // Days since creation, to at most one decimal: "0.#" turns 3.46 into "3.5" and 3.0
            // into "3".
            lblCreateDate.Text = item.CreateDate.ToString("f") + " (至今 " +
                                 DateTime.Now.Subtract(item.CreateDate).TotalDays.ToString("0.#") +
                                 " 天)";
            lblWebDir.Text = Request.PhysicalApplicationPath;
            lblVersion.Text = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            lblServerName.Text = Text.HtmlEncode(Environment.MachineName);
            lblCPU.Text = Text.HtmlEncode(
                Environment.GetEnvironmentVariable("PROCESSOR_IDENTIFIER")) + " (" +
                Environment.ProcessorCount + "核)";
            lblOS.Text = Environment.OSVersion.ToString();
            lblNet.Text = Environment.Version.ToString();
            lblServer.Text = Text.IifNullOrEmpty(Text.HtmlEncode(Request.ServerVariables["SERVER_SOFTWARE"]), "-");
            lblServerIP.Text = Text.HtmlEncode(Request.ServerVariables["LOCAL_ADDR"]);

            // The handle is disposed once name, size and version have been read.
            using (var db = DbBase.GetDb())
            {
                lblDatabase.Text = Text.HtmlEncode(db.Name) + " (" + db.Size + ")";
                lblSQLServer.Text = db.Version;
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Binding only on the first request keeps the labels from being filled twice on a
            // postback; the handlers below rebind where they need to.
            if (!IsPostBack)
                PageBind();
        }

        protected void btnClearCache_Click(object sender, EventArgs e)
        {
            //清除缓存
            var keys = new List<string>();

            // The keys are copied first so that no entry is removed while the cache is still being
            // enumerated.
            foreach (DictionaryEntry item in HttpRuntime.Cache)
            {
                keys.Add(item.Key.ToString());
            }

            foreach (var key in keys)
            {
                HttpRuntime.Cache.Remove(key);
            }

            // PageBind reads the Setting record again after the clear, so the labels show what is
            // reloaded rather than the figures from before.
            PageBind();
            Utils.ShowInfo(this, "清除缓存数据成功");
        }

        protected void btnSettingSumup_Click(object sender, EventArgs e)
        {
            var bll = new alrevan.BLL.Setting();
            bll.Sumup();

            PageBind();
            Utils.ShowInfo(this, "重新统计系统数据成功");
        }

        /// <summary>
        /// There is no rebind here or in the three handlers below, because the counts on this page
        /// come from Setting, which only the setting and attachment recounts refresh.
        /// </summary>
        protected void btnCategorySumup_Click(object sender, EventArgs e)
        {
            var bll = new alrevan.BLL.Category();
            bll.Sumup();

            Utils.ShowInfo(this, "重新统计栏目数据成功");
        }

        protected void btnPostSumup_Click(object sender, EventArgs e)
        {
            var bll = new alrevan.BLL.Post();
            bll.Sumup();

            Utils.ShowInfo(this, "重新统计帖子数据成功");
        }

        protected void btnUserSumup_Click(object sender, EventArgs e)
        {
            var bll = new alrevan.BLL.User();
            bll.Sumup();

            Utils.ShowInfo(this, "重新统计用户数据成功");
        }

        protected void btnJobSumup_Click(object sender, EventArgs e)
        {
            var bll = new alrevan.BLL.Job();
            bll.Sumup();

            Utils.ShowInfo(this, "重新统计招聘数据成功");
        }

        /// <summary>
        /// After the attachment totals are recounted, the page is rebound so the size and
        /// file-count label shows the new figures.
        /// </summary>
        protected void btnUpfileSumup_Click(object sender, EventArgs e)
        {
            var bll = new alrevan.BLL.Setting();
            bll.SumupUpfile();

            PageBind();
            Utils.ShowInfo(this, "重新统计附件数据成功");
        }
    }
}
