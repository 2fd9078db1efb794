/*
 * Edits the single site-wide Setting record. On the first request PageBind copies Setting.Get()
 * into the form controls. On save, btnSave_Click loads the record again, SetValue copies every
 * control back into it, and Update stores it.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using alrevan.BLL;
using alrevan.Common;
using Model = alrevan.Model;

namespace alrevan.Admin
{
    public class Setting : System.Web.UI.Page
    {
        protected TextBox txtSiteName;
        protected TextBox txtSiteUrl;
        protected TextBox txtMetaKeyWord;
        protected TextBox txtMetaDescr;
        protected CheckBox chkSiteEnabled;
        protected CheckBox chkAuthcodeEnabled;
        protected DropDownList dropTotalType;
        protected CheckBox chkMapEnabled;
        protected CheckBox chkWapEnabled;
        protected TextBox txtWapDomain;
        protected CheckBox chkOAuthQzoneEnabled;
        protected TextBox txtOAuthQzoneAppID;
        protected TextBox txtOAuthQzoneAppKey;
        protected CheckBox chkCacheEnabled;
        protected TextBox txtCacheExpire;
        protected DropDownList dropCacheType;
        protected CheckBox chkCommentEnabled;
        protected DropDownList dropCommentSort;
        protected DropDownList dropCommentAudit;
        protected TextBox txtCommentDirty;
        protected CheckBox chkRssEnabled;
        protected DropDownList dropRssShowType;
        protected TextBox txtRssRowCount;
        protected TextBox txtPageSize;
        protected TextBox txtCommentPageSize;
        protected TextBox txtMapRowCount;
        protected CheckBox chkPicMaskEnabled;
        protected TextBox txtPicMaskFile;
        protected DropDownList dropPicMaskPos;
        protected DropDownList dropPicQuality;
        protected TextBox txtCodeHead;
        protected TextBox txtCodeFoot;
        protected Button btnSave;

        /// <summary>
        /// Text boxes are copied as typed and check boxes as their Checked state. Numeric boxes and
        /// drop-downs go through Utils.Get with int.Parse and a fallback of 0.
        /// </summary>
        private void SetValue(Model.Setting item)
        {
            item.SiteName = txtSiteName.Text;
            item.SiteUrl = txtSiteUrl.Text;
            item.MetaKeyWord = txtMetaKeyWord.Text;
            item.MetaDescr = txtMetaDescr.Text;
            // Each drop-down stores its selected value as an int, the same number PageBind selects
            // with ToString.
            item.TotalType = Utils.Get<int>(dropTotalType, int.Parse, 0);
            item.SiteEnabled = chkSiteEnabled.Checked;
            item.AuthcodeEnabled = chkAuthcodeEnabled.Checked;
            item.MapEnabled = chkMapEnabled.Checked;
            item.MapRowCount = Utils.Get<int>(txtMapRowCount, int.Parse, 0);
            item.WapEnabled = chkWapEnabled.Checked;
            item.WapDomain = txtWapDomain.Text;
            item.OAuthQzoneEnabled = chkOAuthQzoneEnabled.Checked;
            item.OAuthQzoneAppID = txtOAuthQzoneAppID.Text;
            item.OAuthQzoneAppKey = txtOAuthQzoneAppKey.Text;
            item.CacheEnabled = chkCacheEnabled.Checked;
            item.CacheExpire = Utils.Get<int>(txtCacheExpire, int.Parse, 0);
            item.CacheType = Utils.Get<int>(dropCacheType, int.Parse, 0);
            item.RssEnabled = chkRssEnabled.Checked;
            item.RssRowCount = Utils.Get<int>(txtRssRowCount, int.Parse, 0);
            item.RssShowType = Utils.Get<int>(dropRssShowType, int.Parse, 0);
            item.CommentEnabled = chkCommentEnabled.Checked;
            item.CommentSort = Utils.Get<int>(dropCommentSort, int.Parse, 0);
            item.CommentAudit = Utils.Get<int>(dropCommentAudit, int.Parse, 0);
            item.CommentDirty = txtCommentDirty.Text;
            item.CommentPageSize = Utils.Get<int>(txtCommentPageSize, int.Parse, 0);
            item.PageSize = Utils.Get<int>(txtPageSize, int.Parse, 0);
            item.PicMaskEnabled = chkPicMaskEnabled.Checked;
            item.PicMaskFile = txtPicMaskFile.Text;
            item.PicMaskPos = Utils.Get<int>(dropPicMaskPos, int.Parse, 0);
            item.PicQuality = Utils.Get<int>(dropPicQuality, int.Parse, 0);
            item.CodeHead = txtCodeHead.Text;
            item.CodeFoot = txtCodeFoot.Text;
        }

        /// <summary>
        /// This mirrors SetValue field for field, so a setting added to the form needs a line in
        /// both methods. Numbers are shown as plain text, for example a CacheExpire of 30 as "30",
        /// and that text is read back by SetValue.
        /// </summary>
        private void PageBind()
        {
            var bll = new alrevan.BLL.Setting();
            var item = bll.Get();

            txtSiteName.Text = item.SiteName;
            txtSiteUrl.Text = item.SiteUrl;
            txtMetaKeyWord.Text = item.MetaKeyWord;
            txtMetaDescr.Text = item.MetaDescr;

            // Drop-downs are selected by the string form of the stored number, matching the values
            // SetValue parses.
            Utils.SelectValue(dropTotalType, item.TotalType.ToString(), true);

            chkSiteEnabled.Checked = item.SiteEnabled;
            chkAuthcodeEnabled.Checked = item.AuthcodeEnabled;
            chkMapEnabled.Checked = item.MapEnabled;
            txtMapRowCount.Text = item.MapRowCount.ToString();
            chkWapEnabled.Checked = item.WapEnabled;
            txtWapDomain.Text = item.WapDomain;
            chkOAuthQzoneEnabled.Checked = item.OAuthQzoneEnabled;
            txtOAuthQzoneAppID.Text = item.OAuthQzoneAppID;
            txtOAuthQzoneAppKey.Text = item.OAuthQzoneAppKey;
            chkCacheEnabled.Checked = item.CacheEnabled;
            txtCacheExpire.Text = item.CacheExpire.ToString();
            Utils.SelectValue(dropCacheType, item.CacheType.ToString(), true);
            chkRssEnabled.Checked = item.RssEnabled;
            txtRssRowCount.Text = item.RssRowCount.ToString();
            Utils.SelectValue(dropRssShowType, item.RssShowType.ToString(), true);
            chkCommentEnabled.Checked = item.CommentEnabled;
            Utils.SelectValue(dropCommentSort, item.CommentSort.ToString(), true);
            Utils.SelectValue(dropCommentAudit, item.CommentAudit.ToString(), true);
            txtCommentDirty.Text = item.CommentDirty;
            txtCommentPageSize.Text = item.CommentPageSize.ToString();
            txtPageSize.Text = item.PageSize.ToString();
            chkPicMaskEnabled.Checked = item.PicMaskEnabled;
            txtPicMaskFile.Text = item.PicMaskFile;
            Utils.SelectValue(dropPicMaskPos, item.PicMaskPos.ToString(), true);
            Utils.SelectValue(dropPicQuality, item.PicQuality.ToString(), true);
            txtCodeHead.Text = item.CodeHead;
            txtCodeFoot.Text = item.CodeFoot;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Pressing Enter in any box submits through btnSave.
            Form.DefaultButton = btnSave.UniqueID;

            // Page_Load runs before the click handler, so binding on a postback would overwrite
            // the edited values with the stored ones before they could be saved.
            if (!IsPostBack)
                PageBind();
        }

        protected void btnSave_Click(object sender, EventArgs e)
        {
            // If any validator fails, nothing is read or written.
            if (IsValid)
            {
                var bll = new alrevan.BLL.Setting();
                // Starting from the stored record keeps the properties not on this form, such as
                // the counts and CreateDate shown on the dashboard, unchanged when Update writes
                // the whole record.
                var item = bll.Get();

                SetValue(item);

                bll.Update(item);

                Utils.ShowInfo(this, "保存设置成功");
            }
        }
    }
}
