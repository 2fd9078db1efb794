/*
 * Admin page for the theme folders under ~/Theme. PageBind lists each subfolder that has a
 * Theme.xml and reads its name, version, author, url and wap flag. A row is marked checked when it
 * is the active theme or, for wap themes, the active wap theme. Repeater commands switch the site
 * or wap theme in settings, copy a theme into a new numbered folder, or delete a folder, and each
 * one rebinds the list afterwards.
 */
using System;
using System.Collections;
using System.IO;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml.Linq;
using alrevan.Common;
using alrevan.BLL;

namespace alrevan.Admin
{
    public class ThemeList : System.Web.UI.Page
    {
        protected alrevan.WebControls.Repeater rptList;

        /// <summary>
        /// 复制目录
        /// </summary>
        /// <param name="sourcePath">源目录路径</param>
        /// <param name="destPath">目标目录路径</param>
        private void CopyDir(string sourcePath, string destPath)
        {
            // Copies recursively, overwriting existing files at the destination and descending
            // into subfolders depth first. A missing source does nothing.
            DirectoryInfo dir = new DirectoryInfo(sourcePath);
            if (!dir.Exists)
                return;
            Directory.CreateDirectory(destPath);
            foreach (FileInfo i in dir.GetFiles())
            {
                i.CopyTo(Path.Combine(destPath, i.Name), true);
            }
            foreach (DirectoryInfo i in dir.GetDirectories())
            {
                CopyDir(i.FullName, Path.Combine(destPath, i.Name));
            }
        }

        /// <summary>
        /// 页 - 绑定
        /// </summary>
        private void PageBind()
        {
            BLL.Setting bll = new BLL.Setting();
            alrevan.Model.Setting model = bll.Get();
            ArrayList list = new ArrayList();
            DirectoryInfo dir = new DirectoryInfo(Server.MapPath("~/Theme/"));
            foreach (DirectoryInfo i in dir.GetDirectories())
            {
                string file = Path.Combine(i.FullName, "Theme.xml");
                if (File.Exists(file))
                {
                    XElement info = XElement.Load(file);
                    // Any wap value other than "0" counts as true. A Theme.xml that lacks one of
                    // the elements read here makes Element return null, and the Value access
                    // throws.
                    bool wap = info.Element("wap").Value != "0";
                    list.Add(new
                    {
                        Checked = String.Equals(i.Name, model.Theme, StringComparison.OrdinalIgnoreCase) || (wap && String.Equals(i.Name, model.WapTheme, StringComparison.OrdinalIgnoreCase)),
                        Wap = wap,
                        Dir = i.Name,
                        Name = info.Element("name").Value,
                        Version = info.Element("version").Value,
                        Author = info.Element("author").Value,
                        Url = info.Element("url").Value
                    });
                }
            }
            // An ArrayList of anonymous objects, whose properties the repeater template reads by
            // name.
            rptList.DataSource = list;
            rptList.DataBind();
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                //绑定页数据
                PageBind();
            }
        }

        protected void rptList_ItemCommand(object source, RepeaterCommandEventArgs e)
        {
            // Settings are loaded for every command, although only Use and UseWap change them.
            BLL.Setting bll = new BLL.Setting();
            alrevan.Model.Setting model = bll.Get();
            if (e.CommandName == "Use")
            {
                //使用主题
                model.Theme = e.CommandArgument.ToString();
                bll.Update(model);
                //绑定页数据
                PageBind();
                Utils.ShowInfo(this, "使用主题成功");
            }
            else if (e.CommandName == "UseWap")
            {
                //使用主题
                model.WapTheme = e.CommandArgument.ToString();
                bll.Update(model);
                //绑定页数据
                PageBind();
                Utils.ShowInfo(this, "使用主题成功");
            }
            else if (e.CommandName == "Copy")
            {
                string dir = e.CommandArgument.ToString();
                int i = 1;
                // Picks the first free numeric suffix, e.g. when Default_1 and Default_2 exist,
                // the copy goes to Default_3.
                while (Directory.Exists(Server.MapPath("~/Theme/" + dir + "_" + i)))
                {
                    i++;
                }
                CopyDir(Server.MapPath("~/Theme/" + dir), Server.MapPath("~/Theme/" + dir + "_" + i));
                //绑定页数据
                PageBind();
                Utils.ShowInfo(this, "复制主题成功");
            }
            else if (e.CommandName == "Del")
            {
                //删除主题目录
                Directory.Delete(Server.MapPath("~/Theme/" + e.CommandArgument), true);
                //绑定页数据
                PageBind();
                Utils.ShowInfo(this, "删除主题成功");
            }
        }
    }
}
