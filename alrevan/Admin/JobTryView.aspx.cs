/*
 * Read-only admin view of a single job application, selected by the TryID query value. PageBind
 * runs only on first load. It HTML-encodes free text shown in labels and puts a dash or "(无)" in
 * place of blank values.
 */
using System;
using System.IO;
using System.Web.UI;
using System.Web.UI.WebControls;
using alrevan.BLL;
using alrevan.Common;
using alrevan.DBUtility;
using alrevan.Model;

namespace alrevan.Admin
{
    public class JobTryView : System.Web.UI.Page
    {
        protected Label lblRealName;
        protected Label lblSex;
        protected Label lblWedding;
        protected Label lblBday;
        protected Label lblSchool;
        protected Label lblContact;
        protected Label lblAddr;
        protected Label lblFileUrl;
        protected HyperLink lnkFileUrl;
        protected Label lblIPAddr;
        protected HyperLink lnkIPAddr;
        protected Label lblPostDate;
        protected TextBox txtEducationNote;
        protected TextBox txtWorkNote;
        protected TextBox txtRemark;

        /// <summary>
        /// 页 - 绑定
        /// </summary>
        private void PageBind()
        {
            alrevan.BLL.Job bllJob = new alrevan.BLL.Job();
            alrevan.BLL.JobTry bllJobTry = new alrevan.BLL.JobTry();
            // A missing or non-numeric TryID makes int.Parse throw.
            alrevan.Model.JobTry model = bllJobTry.GetByTryID(int.Parse(Request["TryID"]));
            lblRealName.Text = Text.HtmlEncode(model.RealName);
            lblSex.Text = Text.IifNullOrWhiteSpace(bllJob.GetSex(model.Sex), "-");
            lblWedding.Text = Text.IifNullOrWhiteSpace(bllJobTry.GetWedding(model.Wedding), "-");
            // Age counts only calendar years, e.g. someone born in December 1990 and viewed in
            // January 2020 shows as 30.
            lblBday.Text = !model.Bday.HasValue ? "-" : model.Bday.Value.ToString("D") + " (" + (DateTime.Now.Year - model.Bday.Value.Year) + "岁)";
            lblSchool.Text = Text.IifNullOrWhiteSpace(Text.HtmlEncode(model.School), "-");
            lblContact.Text = Text.IifNullOrWhiteSpace(Text.HtmlEncode(model.Contact), "-");
            lblAddr.Text = Text.IifNullOrWhiteSpace(Text.HtmlEncode(model.Addr), "-");
            lblFileUrl.Text = "-";
            // Without an uploaded file, the link is hidden and the label keeps its dash. Otherwise
            // the label shows only the file name and the link points at the stored URL.
            if (Text.IsNullOrWhiteSpace(model.FileUrl))
            {
                lnkFileUrl.Visible = false;
            }
            else
            {
                lblFileUrl.Text = Text.HtmlEncode(Path.GetFileName(model.FileUrl));
                lnkFileUrl.NavigateUrl = model.FileUrl;
                lnkFileUrl.Visible = true;
            }
            lblIPAddr.Text = Text.HtmlEncode(model.IPAddr);
            // Links to an external IP lookup service, with the raw address appended as the query
            // value.
            lnkIPAddr.NavigateUrl = "http://ip138.com/ips.asp?ip=" + model.IPAddr;
            lblPostDate.Text = model.PostDate.ToString("f");
            // The text boxes get raw text because TextBox encodes its own output.
            txtEducationNote.Text = Text.IifNullOrWhiteSpace(model.EducationNote, "(无)");
            txtWorkNote.Text = Text.IifNullOrWhiteSpace(model.WorkNote, "(无)");
            txtRemark.Text = Text.IifNullOrWhiteSpace(model.Remark, "(无)");
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                //绑定页数据
                PageBind();
            }
        }
    }
}
