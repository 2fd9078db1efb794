/*
 * Backs the page that creates or edits a job posting. On first load it fills the theme and lookup
 * drop-downs. It then either clears the view-state key for a new job or loads the job named by the
 * JobID query value into the controls. ViewState["KeyID"] carries that choice across postbacks:
 * the edit button inserts a new job when the key is null, and otherwise reloads, overwrites and
 * updates the stored one, with both paths going through SetValue. Binding runs before EditBegin so
 * the saved selections can be matched against the filled lists.
 */
using System;
using System.Text.RegularExpressions;
using System.Web.UI.WebControls;
using System.IO;
using System.Linq;
using alrevan.BLL;
using alrevan.Common;
using WEB = alrevan.WebControls;
using DATA = alrevan.Model;

namespace alrevan.Admin
{
    /// <summary>
    /// 职位编辑 内容页
    /// </summary>
    public class JobEdit : Upfile
    {
        protected Label lblTitle;
        protected CheckBox chkEnabled;
        protected TextBox txtRewrite;
        protected DropDownList dropTheme;
        protected Button btnEdit;
        protected TextBox txtCount;
        protected TextBox txtSalary;
        protected TextBox txtAge;
        protected DropDownList dropType;
        protected TextBox txtArea;
        protected DropDownList dropSex;
        protected DropDownList dropDegree;
        protected DropDownList dropExperience;
        protected TextBox txtEndDate;
        protected TextBox txtName;
        protected TextBox txtContent;

        /// <summary>
        /// 控件数据绑定
        /// </summary>
        private void ControlBind()
        {
            //获取主题
            var setting = new BLL.Setting();
            var config = setting.Get();
            // Theme templates come from the folder of the configured theme, or from Default when
            // none is set.
            DirectoryInfo themeDir = new DirectoryInfo(MapPath("~/Theme/" + Text.IifNullOrWhiteSpace(config.Theme, "Default")));
            if (themeDir.Exists)
            {
                FileInfo[] files = themeDir.GetFiles();
                // Only Razor templates whose names begin with Job, in any case, are offered. For
                // example, JobDetail.cshtml is listed but List.cshtml is not.
                foreach (var item in files.Where(i => i.Name.StartsWith("Job", StringComparison.OrdinalIgnoreCase) && Regex.IsMatch(i.Extension, @"\.(cshtml|vbhtml)$", RegexOptions.IgnoreCase | RegexOptions.Compiled)))
                {
                    dropTheme.Items.Add(item.Name);
                }
            }

            // Each lookup list is bound with its Key as the stored value and its Value as the
            // shown text. SetValue parses those same keys back to integers.
            dropType.DataValueField = "Key";
            dropType.DataTextField = "Value";
            dropType.DataSource = BLL.Job.TYPES;
            dropType.DataBind();

            dropSex.DataValueField = "Key";
            dropSex.DataTextField = "Value";
            dropSex.DataSource = BLL.Job.SEXS;
            dropSex.DataBind();

            dropDegree.DataValueField = "Key";
            dropDegree.DataTextField = "Value";
            dropDegree.DataSource = BLL.Job.DEGREES;
            dropDegree.DataBind();

            dropExperience.DataValueField = "Key";
            dropExperience.DataTextField = "Value";
            dropExperience.DataSource = BLL.Job.EXPERIENCES;
            dropExperience.DataBind();
        }

        /// <summary>
        /// 重置控件
        /// </summary>
        private void ControlReset()
        {
            // Only the title is cleared after a successful add, so the other fields keep their
            // values for the next posting.
            txtName.Text = "";
        }

        /// <summary>
        /// 将表单值包装到Job里
        /// </summary>
        /// <param name="item"></param>
        private void SetValue(DATA.Job item)
        {
            // Text fields are copied as entered. Numeric, money and date fields are read from
            // their controls through Utils.TryGet with the matching Parse method.
            item.Name = txtName.Text;//职位标题
            item.Rewrite = txtRewrite.Text;//URL重写
            item.Theme = dropTheme.Text;//主题文件
            item.Content = txtContent.Text;//内容
            item.Enabled = chkEnabled.Checked;//是否启用
            item.Type = Utils.TryGet<int>(dropType, int.Parse);//性质
            item.Area = txtArea.Text; //地区
            item.Count = Utils.TryGet<int>(txtCount, int.Parse);//招聘人数
            item.Salary = Utils.TryGet<decimal>(txtSalary, decimal.Parse);//月薪
            item.Sex = Utils.TryGet<int>(dropSex, int.Parse);//性别
            item.Age = Utils.TryGet<int>(txtAge, int.Parse);//年龄
            item.Degree = Utils.TryGet<int>(dropDegree, int.Parse);//学历
            item.Experience = Utils.TryGet<int>(dropExperience, int.Parse);//工作经验
            item.EndDate = Utils.TryGet<DateTime>(txtEndDate, DateTime.Parse);//有效日期
        }

        /// <summary>
        /// 准备新建
        /// </summary>
        private void AddBegin()
        {
            // A null key marks the page as adding, which btnEdit_Click checks on postback.
            ViewState["KeyID"] = null;
            Title = "发布职位 - 管理中心";
            lblTitle.Text = "发布职位";
            btnEdit.Text = "发布";
        }

        /// <summary>
        /// 生新建职位
        /// </summary>
        /// <returns></returns>
        private DATA.Job AddEnd()
        {
            DATA.Job item = new DATA.Job();
            SetValue(item);
            // The inserted item is returned so the caller can link to its Url.
            new BLL.Job().Insert(item);
            return item;
        }

        /// <summary>
        /// 准备编辑
        /// </summary>
        /// <param name="keyID"></param>
        private void EditBegin(int keyID)
        {
            // Storing the id in view state lets EditEnd find the same job on postback without the
            // query string.
            ViewState["KeyID"] = keyID;
            Title = "编辑职位 - 管理中心";
            lblTitle.Text = "编辑职位";
            btnEdit.Text = "编辑";

            var job = new BLL.Job();
            var item = job.GetByJobID(keyID);
            
            txtName.Text = item.Name;
            txtRewrite.Text = item.Rewrite;
            Utils.SelectValue(dropTheme, item.Theme, true);
            txtContent.Text = item.Content;
            chkEnabled.Checked = item.Enabled;
            Utils.SelectValue(dropType, item.Type.ToString(), true);
            txtArea.Text = item.Area;
            txtCount.Text = item.Count.ToString();
            // The #.## format drops trailing zeros and keeps at most two decimals. For example,
            // 1500 shows as "1500", 12.5 as "12.5", and 0 as an empty box.
            txtSalary.Text = item.Salary.HasValue ? item.Salary.Value.ToString("#.##") : "";
            Utils.SelectValue(dropSex, item.Sex.ToString(), true);
            txtAge.Text = item.Age.ToString();
            Utils.SelectValue(dropDegree, item.Degree.ToString(), true);
            Utils.SelectValue(dropExperience, item.Experience.ToString(), true);
            // yyy prints at least three year digits, so four-digit years appear in full.
            txtEndDate.Text = item.EndDate.HasValue ? item.EndDate.Value.ToString("yyy-MM-dd") : "";
        }

        /// <summary>
        /// 完成编辑职位
        /// </summary>
        /// <returns></returns>
        private DATA.Job EditEnd()
        {
            var job = new BLL.Job();
            // The job is read again so that fields the form does not set keep their stored values
            // through Update.
            var item = job.GetByJobID(Convert.ToInt32(ViewState["KeyID"]));

            SetValue(item);
            job.Update(item);
            return item;
        }

        /// <summary>
        /// 页面加载过程中
        /// </summary>
        protected override void Page_Load(object sender, EventArgs e)
        {
            // Pressing Enter in the form submits through the edit button.
            Form.DefaultButton = btnEdit.UniqueID;

            //注册id到CilentScript
            Utils.RegisterClientScriptVar(ClientScript, GetType(), "Page", "Page", new { Content = txtContent.ClientID });

            // The controls are filled and the mode is chosen only on the first request, and
            // postbacks keep both through view state.
            if (!IsPostBack)
            {
                ControlBind();//控件数据绑定
                var keyID = Request["JobID"];
                if (Text.IsNullOrWhiteSpace(keyID))
                {
                    AddBegin();//准备新建职位
                }
                else
                {
                    // A JobID that is not an integer makes int.Parse throw.
                    EditBegin(int.Parse(keyID));//准备编辑
                }

            }
            // The base page load runs after this page's own setup.
            base.Page_Load(sender, e);
        }

        /// <summary>
        /// 新建职位
        /// </summary>
        protected void btnEdit_Click(object sender, EventArgs e)
        {
            // Nothing is saved unless every validator on the page passes.
            if (IsValid)
            {
                string info = "";
                DATA.Job item;
                if (ViewState["KeyID"] == null)
                {
                    item = AddEnd();
                    ControlReset();
                    info = "发布职位成功";
                }
                else
                {
                    item = EditEnd();
                    info = "编辑职位成功";
                }
                // The view link is added only for enabled jobs, and it uses the saved item's Url.
                if (chkEnabled.Checked)
                {
                    info = info + @" <a href=""" + item.Url + @""" target=""_blank"">查看 &gt; &gt;</a>";
                }
                Utils.ShowInfo(this, info);
            }
        }

    }
}
