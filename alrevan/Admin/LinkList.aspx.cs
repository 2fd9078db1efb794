/*
 * Lists, adds, edits and deletes links on one page. ViewState["KeyID"] holds the mode: null means
 * the form adds a new link, and a number means it edits the link with that ID. A repeater Edit
 * command loads a link into the form, and btnEdit_Click then writes it back and returns to add
 * mode. Because the page derives from Upfile, its base Page_Load also registers the upload script
 * variable.
 */
using System;
using System.Web.UI.WebControls;
using Model = alrevan.Model;
using alrevan.Common;
using alrevan.BLL;

namespace alrevan.Admin
{
    public class LinkList : Upfile
    {
        protected Label lblSubTitle;
        protected TextBox txtName;
        protected TextBox txtUrl;
        protected TextBox txtLogo;
        protected TextBox txtDisplayOrder;
        protected Button btnEdit;
        protected Button btnCancel;
        protected alrevan.WebControls.Repeater rptList;

        private void ControlReset()
        {
            txtName.Text = "";
        }

        private void SetValue(Model.Link item)
        {
            item.Name = txtName.Text;
            item.Url = txtUrl.Text;
            item.Logo = txtLogo.Text;

            // Utils.Get is given int.Parse and 0 as the fallback for the display order.
            item.DisplayOrder = Utils.Get<int>(txtDisplayOrder, Int32.Parse, 0);
        }

        private void AddBegin()
        {
            // The null KeyID is what btnEdit_Click checks to choose an insert over an update.
            ViewState["KeyID"] = null;
            lblSubTitle.Text = "添加连接";
            btnEdit.Text = "添加";
            btnCancel.Visible = false;
        }

        private void AddEnd()
        {
            var item = new Model.Link();
            SetValue(item);

            var bll = new alrevan.BLL.Link();
            bll.Insert(item);
        }

        private void EditBegin(int keyID)
        {
            // The ID is kept in ViewState so it survives the postback in which the edit is saved.
            ViewState["KeyID"] = keyID;
            lblSubTitle.Text = "编辑连接";
            btnEdit.Text = "编辑";
            btnCancel.Visible = true;

            var bll = new alrevan.BLL.Link();
            var item = bll.GetByLinkID(keyID);

            txtName.Text = item.Name;
            txtUrl.Text = item.Url;
            txtLogo.Text = item.Logo;
            txtDisplayOrder.Text = item.DisplayOrder.ToString();
        }

        private void EditEnd()
        {
            var bll = new alrevan.BLL.Link();
            // The stored link is reloaded and changed in place, so any of its fields not on this
            // form keep their stored values on Update.
            var item = bll.GetByLinkID(Convert.ToInt32(ViewState["KeyID"]));

            SetValue(item);

            bll.Update(item);
        }

        private void PageBind()
        {
            var bll = new alrevan.BLL.Link();
            rptList.DataSource = bll.GetList(0);
            rptList.DataBind();
        }

        /// <summary>
        /// Logo标记
        /// </summary>
        protected string EvalLogo
        {
            // For the current repeater item, this yields "(无)" when Logo is blank, and otherwise
            // an img tag whose src is the attribute-encoded Logo value.
            get
            {
                var logo = Utils.Eval<string>(this, "Logo");
                return logo.IsNullOrWhiteSpace() ? "(无)" : "<img src=\"" + logo.AttributeEncode() + "\" align=\"absmiddle\" alt=\"\" />";
            }
        }

        protected override void Page_Load(object sender, EventArgs e)
        {
            // Pressing Enter in any box submits through btnEdit.
            Form.DefaultButton = btnEdit.UniqueID;

            if (!IsPostBack)
            {
                // On the first request the list is bound and the form starts in add mode.
                PageBind();
                AddBegin();
            }
            // The base call runs last, after this page has set its own state, and registers the
            // upload variable on every request.
            base.Page_Load(sender, e);
        }

        protected void btnEdit_Click(object sender, EventArgs e)
        {
            // If any validator fails, nothing is written and the mode is unchanged.
            if (IsValid)
            {
                if (ViewState["KeyID"] == null)
                {
                    AddEnd();
                    ControlReset();
                    PageBind();
                    Utils.ShowInfo(this, "添加连接成功");
                }
                else
                {
                    EditEnd();
                    // Back to add mode, so the next entry is inserted, not written over this one.
                    AddBegin();
                    ControlReset();
                    PageBind();
                    Utils.ShowInfo(this, "编辑连接成功");
                }
            }
        }

        protected void btnCancel_Click(object sender, EventArgs e)
        {
            AddBegin();
            ControlReset();
            PageBind();
        }

        protected void rptList_ItemCommand(object source, System.Web.UI.WebControls.RepeaterCommandEventArgs e)
        {
            if (e.CommandName == "Edit")
            {
                // CommandArgument carries the link ID bound into the repeater row.
                EditBegin(Convert.ToInt32(e.CommandArgument));
            }
            else if (e.CommandName == "Del")
            {
                var bll = new alrevan.BLL.Link();
                bll.Delete(Convert.ToInt32(e.CommandArgument));
                PageBind();

                Utils.ShowInfo(this, "删除连接成功");
            }
        }
    }
}
