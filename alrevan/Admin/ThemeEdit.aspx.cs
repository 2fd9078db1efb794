/*
 * Lets an administrator browse, edit, create and delete text files in a theme folder chosen by the
 * Path query value. Every physical path is built through MapThemePath, which refuses anything that
 * resolves outside the Theme root. Choosing Edit on a row loads the file into the editor and keeps
 * its physical path in view state, so Save later writes the editor text back to that path. New
 * writes the same editor text under a fresh name and Del removes a file, and both then bind the
 * list again.
 */
using System;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.UI.WebControls;
using alrevan.Common;
using WEB = alrevan.WebControls;

namespace alrevan.Admin
{
    /// <summary>
    /// 主题编辑管理类 内容页
    /// </summary>
    public class ThemeEdit : System.Web.UI.Page
    {
        protected Label lblTitle;
        protected TextBox txtName;
        protected Button btnNew;
        protected WEB.Repeater rptList;
        protected Label lblPath;
        protected TextBox txtContent;
        protected Button btnSave;

        /// <summary>
        /// 将主题下的相对路径映射为物理路径，且必须位于主题目录内
        /// </summary>
        /// <param name="relative"></param>
        /// <returns></returns>
        private string MapThemePath(string relative)
        {
            // Both sides are normalized with GetFullPath, so segments such as .. are resolved
            // before the comparison.
            var root = Path.GetFullPath(Server.MapPath("~/Theme")).TrimEnd(Path.DirectorySeparatorChar);
            var full = Path.GetFullPath(Server.MapPath("~/Theme/" + relative));
            // Requiring a separator after the root stops a sibling such as Theme2 from passing as
            // a prefix match. For example, "../Web.config" resolves beside Theme and throws.
            if (!string.Equals(full, root, StringComparison.OrdinalIgnoreCase) &&
                !full.StartsWith(root + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
            {
                throw new SecurityException();
            }
            return full;
        }

        /// <summary>
        /// 页面数据绑定
        /// </summary>
        private void PageBind()
        {
            var dir = new DirectoryInfo(MapThemePath(Request["Path"]));
            // Only files with the listed text extensions are shown, taken from the folder itself
            // and not from its subfolders.
            rptList.DataSource = dir.GetFiles().Where(i => Regex.IsMatch(i.Extension, @"\.(htm|html|css|txt|xml|cshtml|vbhtml)$", RegexOptions.IgnoreCase | RegexOptions.Compiled));
            rptList.DataBind();
        }

        /// <summary>
        /// 编辑文件
        /// </summary>
        /// <param name="fileName"></param>
        private void EditFile(string fileName)
        {
            var path = "/Theme/" + Request["Path"] + "/" + fileName;
            var physicalPath = MapThemePath(Request["Path"] + "/" + fileName);

            // Reads with the system default encoding unless the file starts with a byte-order
            // mark, which is detected and used instead.
            using (StreamReader sr = new StreamReader(physicalPath, Encoding.Default, true))
            {
                txtContent.Text = sr.ReadToEnd();
            }

            lblPath.Text = Text.HtmlEncode(path);
            // The physical path is kept so that btnSave_Click writes to the same file on a later
            // postback.
            ViewState["Path"] = physicalPath;
            btnSave.Enabled = true;
        }

        /// <summary>
        /// Repeater绑定的文件大小
        /// </summary>
        protected string EvalLength
        {
            get
            {
                // Length is the file size in bytes, and Utils.GetFileSize formats it for display.
                return Utils.GetFileSize(Utils.Eval<long>(this, "Length"));
            }
        }

        /// <summary>
        /// 页面加载过程中
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // The folder name from the query is encoded because the label renders HTML.
            lblTitle.Text = "编辑主题(" + Text.HtmlEncode(Request["Path"]) + ")";
            Form.DefaultButton = btnSave.UniqueID;
            if (!IsPostBack)
            {
                PageBind();//页面数据绑定
            }

        }

        /// <summary>
        /// 保存文件
        /// </summary>
        protected void btnSave_Click(object sender, EventArgs e)
        {
            // Writes UTF-8 whatever encoding the file was read with.
            File.WriteAllText(ViewState["Path"].ToString(), txtContent.Text, Encoding.UTF8);
            Utils.ShowInfo(this, "保存文件成功");
        }

        /// <summary>
        /// 新建文件
        /// </summary>
        protected void btnNew_Click(object sender, EventArgs e)
        {
            if (IsValid)
            {
                var path = MapThemePath(Request["Path"] + "/" + txtName.Text);
                // An existing file is never overwritten, and the user is warned instead.
                if (!File.Exists(path))
                {
                    // The new file starts with the editor's current text, which may still hold a
                    // previously opened file.
                    File.WriteAllText(path, txtContent.Text, Encoding.UTF8);
                    txtName.Text = "";

                    PageBind();//页面数据绑定
                    Utils.ShowInfo(this, "新建文件成功");
                }
                else
                {
                    Utils.ShowAlert(this, "已存在相同文件");
                }
            }

        }

        /// <summary>
        /// 行事件
        /// </summary>
        protected void rptList_ItemCommand(object source, RepeaterCommandEventArgs e)
        {
            if (e.CommandName == "Edit")
            {
                EditFile(e.CommandArgument.ToString());
            }
            else if (e.CommandName == "Del")
            {
                File.Delete(MapThemePath(Request["Path"] + "/" + e.CommandArgument));
                PageBind();
                Utils.ShowInfo(this, "删除文件成功");
            }
        }

    }
}
