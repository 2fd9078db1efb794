/*
 * Admin page for the site database. It shows the database name, size and version, lists backup
 * files newest first, and lets the user create, download and delete backups and run SQL text.
 * Every file name taken from the query string or a repeater command goes through MapBackupPath
 * before use. Each database action opens its own IDb from DbBase.GetDb inside a using block, so
 * the IDb is disposed when the action ends.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using alrevan.Common;
using alrevan.DBUtility;

namespace alrevan.Admin
{
    public class Database : System.Web.UI.Page
    {
        protected Label lblName;
        protected Label lblSize;
        protected Label lblVersion;
        protected Button btnBackup;
        protected TextBox txtSQL;
        protected Button btnSQL;
        protected alrevan.WebControls.Repeater rptList;

        /// <summary>
        /// 页 - 绑定
        /// </summary>
        private void PageBind()
        {
            using (IDb db = DbBase.GetDb())
            {
                //数据库名
                lblName.Text = Text.HtmlEncode(db.Name);
                //数据库大小
                lblSize.Text = db.Size;
                //数据库版本
                lblVersion.Text = db.Version;
            }

            DirectoryInfo dir = new DirectoryInfo(MapPath("~/Backup/"));
            if (dir.Exists)
            {
                // When the Backup folder does not exist yet, DataBind runs without a data source
                // being set.
                rptList.DataSource = dir.GetFiles().OrderByDescending(i => i.CreationTime);
            }
            rptList.DataBind();
        }

        /// <summary>
        /// 取得备份目录下的文件路径
        /// </summary>
        /// <param name="fileName">文件名</param>
        private string MapBackupPath(string fileName)
        {
            // The base path ends with exactly one separator, so the prefix test below cannot match
            // a sibling folder such as BackupOld.
            string baseDir = Path.GetFullPath(MapPath("~/Backup/")).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string path = Path.GetFullPath(Path.Combine(baseDir, fileName ?? string.Empty));
            // GetFullPath resolves .. segments first, so a name such as ..\x lands outside the
            // base and is rejected. A null or empty name resolves to the folder itself and fails
            // the length check.
            if (!path.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase) || path.Length == baseDir.Length)
            {
                throw new ArgumentException("Invalid file name.", "fileName");
            }
            return path;
        }

        /// <summary>
        /// 文件大小
        /// </summary>
        protected string EvalLength
        {
            get
            {
                // Reads Length from the current repeater item's FileInfo and formats it as a size.
                return Utils.GetFileSize(Utils.Eval<long>(this, "Length"));
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                //下载备份数据库文件
                if (Request["Action"] == "Down")
                {
                    string fileName = Request["FileName"];
                    // An invalid name throws ArgumentException here, before any header is written.
                    // On success, End stops the page, so PageBind runs only for ordinary visits.
                    string filePath = MapBackupPath(fileName);
                    Response.Clear();
                    Response.AddHeader("Content-Disposition", "attachment; filename=" + Text.UrlEncode(fileName, null));
                    Response.WriteFile(filePath);
                    Response.End();
                }
                //绑定页数据
                PageBind();
            }
        }

        protected void rptList_ItemCommand(object source, RepeaterCommandEventArgs e)
        {
            if (e.CommandName == "Del")
            {
                //删除数据备份文件
                File.Delete(MapBackupPath(e.CommandArgument.ToString()));
                //绑定页数据
                PageBind();
                Utils.ShowInfo(this, "删除数据备份文件成功");
            }
        }

        protected void btnBackup_Click(object sender, EventArgs e)
        {
            DirectoryInfo dir = new DirectoryInfo(MapPath("~/Backup"));
            // Create does nothing when the folder already exists. The backup name then stamps the
            // current local time after alrevan_.
            dir.Create();
            using (IDb db = DbBase.GetDb())
            {
                //备份数据库
                db.Backup(dir.FullName + "\\alrevan_" + DateTime.Now.ToString("yyyMMddHHmmss") + ".bak");
            }
            PageBind();
            Utils.ShowInfo(this, "备份数据库成功");
        }

        protected void btnSQL_Click(object sender, EventArgs e)
        {
            using (IDb db = DbBase.GetDb())
            {
                // Runs the text box content as a single non-query command and reports the
                // affected-row count.
                int rows = db.ExecuteNonQuery(txtSQL.Text);
                Utils.ShowInfo(this, "SQL 执行成功，受影响行数(" + rows + ")");
            }
        }
    }
}
