/*
 * Admin page for listing, adding, editing, deleting and reordering categories. One form serves
 * both add and edit: ViewState["KeyID"] is null in add mode and holds the category ID in edit
 * mode. AddBegin and EditBegin set it, and btnEdit_Click reads it to choose between AddEnd and
 * EditEnd. The three theme dropdowns are filled once on first load from the active theme's
 * template files, and SetValue copies the form onto a model for both insert and update. After each
 * change, PageBind rebinds the repeater so the list shows stored data.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using alrevan.BLL;
using alrevan.Common;
using alrevan.Model;
using alrevan.WebControls;

namespace alrevan.Admin
{
    public class CategoryList : System.Web.UI.Page
    {
        protected Label lblSubTitle;
        protected TextBox txtName;
        protected CheckBox chkRssEnabled;
        protected CheckBox chkMapEnabled;
        protected TextBox txtRewrite;
        protected DropDownList dropHomeTheme;
        protected DropDownList dropListTheme;
        protected DropDownList dropPostTheme;
        protected TextBox txtDisplayOrder;
        protected Button btnEdit;
        protected Button btnCancel;
        protected alrevan.WebControls.Repeater rptList;
        protected Button btnUpdateList;

        /// <summary>
        /// 绑定控件数据
        /// </summary>
        private void ControlBind()
        {
            //主题
            alrevan.BLL.Setting bll = new alrevan.BLL.Setting();
            alrevan.Model.Setting model = bll.Get();
            // Looks in ~/Theme/ under the active theme, or under Default when none is set. If that
            // folder is missing, all three dropdowns stay empty.
            DirectoryInfo dir = new DirectoryInfo(MapPath("~/Theme/" + Text.IifNullOrWhiteSpace(model.Theme, "Default")));
            if (!dir.Exists)
            {
                return;
            }
            FileInfo[] files = dir.GetFiles();
            // Every .cshtml or .vbhtml file is offered as a home template, and names starting with
            // List or Post (any case) also go to the list or post dropdown. For example,
            // PostDetail.cshtml appears in both the home and post lists.
            foreach (var file in files.Where(i => Regex.IsMatch(i.Extension, @"\.(cshtml|vbhtml)$", RegexOptions.Compiled | RegexOptions.IgnoreCase)))
            {
                dropHomeTheme.Items.Add(file.Name);
                if (file.Name.StartsWith("List", StringComparison.OrdinalIgnoreCase))
                    dropListTheme.Items.Add(file.Name);
                if (file.Name.StartsWith("Post", StringComparison.OrdinalIgnoreCase))
                    dropPostTheme.Items.Add(file.Name);
            }
        }

        /// <summary>
        /// 重置控件数据
        /// </summary>
        private void ControlReset()
        {
            // Only the name and rewrite boxes are cleared; the checkboxes, theme selections and
            // display order keep their last values.
            txtName.Text = "";
            txtRewrite.Text = "";
        }

        private void SetValue(alrevan.Model.Category item)
        {
            item.Name = txtName.Text;
            item.RssEnabled = chkRssEnabled.Checked;
            item.MapEnabled = chkMapEnabled.Checked;
            item.Rewrite = txtRewrite.Text;
            item.HomeTheme = dropHomeTheme.Text;
            item.ListTheme = dropListTheme.Text;
            item.PostTheme = dropPostTheme.Text;
            // Passes 0 to Utils.Get as the fallback value for the display order text.
            item.DisplayOrder = Utils.Get<int>(txtDisplayOrder, int.Parse, 0);
        }

        /// <summary>
        /// 添加开始
        /// </summary>
        private void AddBegin()
        {
            // Clearing KeyID is what returns the form to add mode for the next btnEdit click.
            ViewState["KeyID"] = null;
            lblSubTitle.Text = "添加栏目";
            btnEdit.Text = "添加";
            btnCancel.Visible = false;
        }

        /// <summary>
        /// 添加结束
        /// </summary>
        private void AddEnd()
        {
            alrevan.Model.Category item = new alrevan.Model.Category();
            SetValue(item);
            alrevan.BLL.Category bll = new alrevan.BLL.Category();
            bll.Insert(item);
        }

        /// <summary>
        /// 编辑开始
        /// </summary>
        /// <param name="keyID">主键ID</param>
        private void EditBegin(int keyID)
        {
            ViewState["KeyID"] = keyID;
            lblSubTitle.Text = "编辑栏目";
            btnEdit.Text = "编辑";
            btnCancel.Visible = true;
            alrevan.BLL.Category bll = new alrevan.BLL.Category();
            alrevan.Model.Category item = bll.GetByCategoryID(keyID);
            txtName.Text = item.Name;
            chkRssEnabled.Checked = item.RssEnabled;
            chkMapEnabled.Checked = item.MapEnabled;
            txtRewrite.Text = item.Rewrite;
            Utils.SelectValue(dropHomeTheme, item.HomeTheme, true);
            Utils.SelectValue(dropListTheme, item.ListTheme, true);
            Utils.SelectValue(dropPostTheme, item.PostTheme, true);
            txtDisplayOrder.Text = item.DisplayOrder.ToString();
        }

        /// <summary>
        /// 编辑结束
        /// </summary>
        private void EditEnd()
        {
            alrevan.BLL.Category bll = new alrevan.BLL.Category();
            // Re-reads the row by the ID kept in ViewState and overwrites only the fields SetValue
            // sets, so other properties of the loaded model keep their stored values.
            alrevan.Model.Category item = bll.GetByCategoryID(Convert.ToInt32(ViewState["KeyID"]));
            SetValue(item);
            bll.Update(item);
        }

        /// <summary>
        /// 页 - 绑定
        /// </summary>
        private void PageBind()
        {
            alrevan.BLL.Category bll = new alrevan.BLL.Category();
            rptList.DataSource = bll.GetList(0);
            rptList.DataBind();
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // The dropdowns are filled only on first load, because on postbacks their items come
            // back from view state and adding them again would duplicate them.
            if (!IsPostBack)
            {
                //绑定控件数据
                ControlBind();
                //绑定页数据
                PageBind();
                //添加开始
                AddBegin();
            }
        }

        protected void btnEdit_Click(object sender, EventArgs e)
        {
            // IsValid reflects the page's validators; if any validator fails, nothing is saved.
            if (IsValid)
            {
                if (ViewState["KeyID"] == null)
                {
                    //添加结束
                    AddEnd();
                    //重置控件数据
                    ControlReset();
                    //绑定页数据
                    PageBind();
                    Utils.ShowInfo(this, "添加栏目成功");
                }
                else
                {
                    //编辑结束
                    EditEnd();
                    //添加开始
                    AddBegin();
                    //重置控件数据
                    ControlReset();
                    //绑定页数据
                    PageBind();
                    Utils.ShowInfo(this, "编辑栏目成功");
                }
            }
        }

        protected void btnCancel_Click(object sender, EventArgs e)
        {
            //添加开始
            AddBegin();
            //重置控件数据
            ControlReset();
            //绑定页数据
            PageBind();
        }

        protected void rptList_ItemCommand(object source, RepeaterCommandEventArgs e)
        {
            // CommandArgument carries the category ID for both Edit and Del.
            if (e.CommandName == "Edit")
            {
                //编辑开始
                EditBegin(Convert.ToInt32(e.CommandArgument));
            }
            else if (e.CommandName == "Del")
            {
                alrevan.BLL.Category bll = new alrevan.BLL.Category();
                //删除
                bll.Delete(Convert.ToInt32(e.CommandArgument));
                //绑定页数据
                PageBind();
                Utils.ShowInfo(this, "删除栏目成功");
            }
        }

        protected void btnUpdateList_Click(object sender, EventArgs e)
        {
            alrevan.BLL.Category bll = new alrevan.BLL.Category();
            // Saves inline name and display order edits for each row that has a hidSelectID hidden
            // field, and skips rows without one. The hidden value must parse as an integer, or
            // int.Parse throws.
            foreach (RepeaterItem i in rptList.Items)
            {
                HiddenField hidSelectID = i.FindControl("hidSelectID") as HiddenField;
                if (hidSelectID != null)
                {
                    bll.UpdateList(int.Parse(hidSelectID.Value), ((TextBox)i.FindControl("txtName")).Text, ((TextBox)i.FindControl("txtDisplayOrder")).Get<int>(int.Parse));
                }
            }
            //绑定页数据
            PageBind();
            Utils.ShowInfo(this, "更新列表成功");
        }
    }
}
