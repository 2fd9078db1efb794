/*
 * Routes a request to a themed template handler. Init reduces the path to its source URL and trims
 * trailing slashes. It then tries the built-in routes in Remap, then RewriteItem lookups in
 * Rewrite, then the configured URL entries, stopping at the first one that claims the URL. Each
 * route loads its record and calls a per-type method that picks a template file and handler type.
 * RemapHandler resolves that file under the active theme folder and swaps the request's handler.
 * ProcessWap overrides these virtual members for the mobile site.
 */
using System;
using System.Web;
using System.IO;
using System.Text.RegularExpressions;
using System.Web.Hosting;
using alrevan.Common;
using alrevan.DBUtility;
using alrevan.Model;
using alrevan.Theme.Template.Job;
using alrevan.Theme.Template.Post;
using alrevan.Theme.Configuration;

namespace alrevan.Theme
{
    class Process
    {
        public virtual void RemapHandler(HttpApplication context, IHandler handler, string fileName)
        {
            alrevan.BLL.Setting bll = new alrevan.BLL.Setting();
            alrevan.Model.Setting setting = bll.Get();
            // The theme folder falls back to Default when the setting is blank, giving for example
            // ~/Theme/Default/List.cshtml.
            string dir = HostingEnvironment.MapPath("~/Theme/" + Text.IifNullOrWhiteSpace(setting.Theme, "Default") + "/");
            string filePath = dir + fileName;
            //自动选择模板页面
            if (!File.Exists(filePath))
                filePath = Path.ChangeExtension(filePath, "vbhtml");
            handler.FileName = filePath;
            context.Context.RemapHandler(handler);
        }

        public virtual void Category(HttpApplication context, Category item)
        {               
            //如果栏目没有设置首页模板或者输入的是翻页网址 
            if (Text.IsNullOrWhiteSpace(item.HomeTheme) || Parser.LISTPROVIDER.IsPageUrl(context.Request.RawUrl))
                RemapHandler(context, new Handler<alrevan.Theme.Template.Category.TemplateList, Category>(item), Text.IifNullOrWhiteSpace(item.ListTheme, "List.cshtml"));
            else
                RemapHandler(context, new Handler<alrevan.Theme.Template.Category.TemplateHome, Category>(item), item.HomeTheme);
        }

        public virtual void Post(HttpApplication context, Post item)
        {                
            // The template is chosen in this order: the post's Theme, then its category's
            // PostTheme, then Post.cshtml. For example, a post with no Theme in a category whose
            // PostTheme is News.cshtml renders News.cshtml.
            string theme = Text.IifNullOrWhiteSpace(item.Theme, "Post.cshtml");
            //如果文章没有设置模板
            if (Text.IsNullOrWhiteSpace(item.Theme) && item.CategoryID.HasValue)
            {
                alrevan.BLL.Category bll = new alrevan.BLL.Category();
                alrevan.Model.Category category = bll.GetByCategoryID(item.CategoryID.Value);
                if (category != null && !Text.IsNullOrWhiteSpace(category.PostTheme))
                    theme = category.PostTheme;
            }
            RemapHandler(context, new Handler<alrevan.Theme.Template.Post.Template, Post>(item), theme);
        }

        public virtual void Comment(HttpApplication context, Post item)
        {      
            RemapHandler(context, new Handler<alrevan.Theme.Template.Post.Comment, Post>(item), "Comment.cshtml");
        }

        public virtual void Job(HttpApplication context, Job item)
        {            
            RemapHandler(context, new Handler<alrevan.Theme.Template.Job.Template, Job>(item), "Job.cshtml");
        }

        public virtual void JobTry(HttpApplication context, Job item)
        {                
            // The try page reuses the job detail template type and only changes the file, to the
            // job's Theme or JobTry.cshtml.
            RemapHandler(context, new Handler<alrevan.Theme.Template.Job.Template, Job>(item), Text.IifNullOrWhiteSpace(item.Theme, "JobTry.cshtml"));
        }

        public virtual void JobList(HttpApplication context)
        {
            // The job list has no model, so the single-parameter handler is used.
            RemapHandler(context, new Handler<alrevan.Theme.Template.Job.TemplateList>(), "JobList.cshtml");
        }

        /// <summary>
        /// 伪静态解析
        /// </summary>
        /// <param name="context">根IHttpModule.BeginRequest</param>
        /// <param name="url">原始URL</param>
        public virtual bool Rewrite(HttpApplication context, string url)
        {
            // A null lookup leaves the URL unclaimed, so Init goes on to the configured entries.
            RewriteItem item = RewriteItem.GetRewrite(url);
            if (item != null)
            {
                //实例化BLL类
                alrevan.BLL.Category category = new alrevan.BLL.Category();
                alrevan.BLL.Post post = new alrevan.BLL.Post();
                alrevan.BLL.Job job = new alrevan.BLL.Job();
                // Type 1 loads a category, 2 a post and 3 a job by KeyID; any other type falls out
                // of the switch and returns false.
                switch (item.Type)
                {
                    case 1:
                        alrevan.Model.Category categoryItem = category.GetByCategoryID(item.KeyID);
                        if (categoryItem != null)
                            this.Category(context, categoryItem);
                        return true;

                    case 2:
                        alrevan.Model.Post postItem = post.GetByPostID(item.KeyID);
                        // A missing or disabled post gets no handler, but true is still returned; the
                        // request then falls through to the default handler for a missing file.
                        if (postItem != null && postItem.Enabled)
                            this.Post(context, postItem);
                        return true;

                    case 3:
                        alrevan.Model.Job jobItem = job.GetByJobID(item.KeyID);
                        if (jobItem != null && jobItem.Enabled)
                            this.Job(context, jobItem);
                        return true;
                }
            }
            return false;
        }

        public virtual UrlElementCollection Urls
        {
            get
            {
                // Null when the theme section is absent, and Init then skips the configured
                // entries.
                return Parser.CONFIG == null ? null : Parser.CONFIG.Urls;
            }
        }

        /// <summary>
        /// 重新映射IHttpHandler
        /// </summary>
        /// <param name="context">IHttpModule.BeginRequest</param>
        /// <param name="url">URL</param>
        /// <returns>返回false由system.webserver的重写模块进一步解析URL</returns>
        private bool Remap(HttpApplication context, string url)
        {
            //实例化BLL类
            alrevan.BLL.Category category = new alrevan.BLL.Category();
            alrevan.BLL.Post post = new alrevan.BLL.Post();
            alrevan.BLL.Job job = new alrevan.BLL.Job();

            //首页解析
            if (url == "/" || url == "")
            {
                this.RemapHandler(context, new Handler<alrevan.Theme.Template.TemplateBase>(), "Default.cshtml");
                return true;
            }
            #region 从URL中解析栏目ID并映射Handler
            //解析栏目动态页
            Match match = Regex.Match(url, @"^/Category/(\d+)/?$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
            if (match.Success)
            {
                // Digit runs too large for an int read as 0, which no category has.
                alrevan.Model.Category categoryItem = category.GetByCategoryID(Utils.TryGet<int>(match.Result("$1"), int.Parse) ?? 0);//取得栏目
                if (categoryItem != null)
                    this.Category(context, categoryItem);
                return true;
            }
            #endregion

            #region 从URL中解析文章ID并映射Handler
            //解析文章动态页
            match = Regex.Match(url, @"^/(\d+)/?$", RegexOptions.Compiled);
            if (match.Success)
            {
                alrevan.Model.Post postItem = post.GetByPostID(Utils.TryGet<int>(match.Result("$1"), int.Parse) ?? 0);//取得文章
                if (postItem != null && postItem.Enabled)
                    this.Post(context, postItem);
                return true;
            }
            //解析评论动态页
            match = Regex.Match(url, @"^/(\d+)/Comment/?$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
            if (match.Success)
            {
                alrevan.Model.Post postItem = post.GetByPostID(Utils.TryGet<int>(match.Result("$1"), int.Parse) ?? 0);//取得文章
                // Comments are shown only when the post exists, is enabled and has comments switched on.
                if (postItem != null && postItem.Enabled && postItem.CommentEnabled)
                    this.Comment(context, postItem);
                return true;
            }
            #endregion

            #region 从URL中解析招聘ID并映射Handler
            //解析招聘列表页
            match = Regex.Match(url, @"^/Job/?$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
            if (match.Success)
            {
                this.JobList(context);
                return true;
            }
            //解析招聘动态页
            match = Regex.Match(url, @"^/Job/(\d+)/?$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
            if (match.Success)
            {
                alrevan.Model.Job jobItem = job.GetByJobID(Utils.TryGet<int>(match.Result("$1"), int.Parse) ?? 0);//获取招聘信息
                if (jobItem != null && jobItem.Enabled)
                    this.Job(context, jobItem);
                return true;
            }
            //解析职位报名动态页
            match = Regex.Match(url, @"^/Job/(\d+)/Try/?$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
            if (match.Success)
            {
                alrevan.Model.Job jobItem = job.GetByJobID(Utils.TryGet<int>(match.Result("$1"), int.Parse) ?? 0);//获取招聘信息
                if (jobItem != null && jobItem.Enabled)
                    this.JobTry(context, jobItem);
                return true;
            }
            #endregion
            // False lets Init go on to Rewrite and the configured entries.
            return false;
        }

        public virtual void Init(HttpApplication context)
        {
            HttpRequest request = context.Request;

            // Trimming both slash kinds turns /Category/5/ into /Category/5, and turns / into an
            // empty string, before any matching.
            string url = Parser.LISTPROVIDER.GetSourceUrl(request.Path).TrimEnd('/', '\\');
            if (this.Remap(context, url))
                return;

            if (this.Rewrite(context, url))
                return;

            // Entries are tried in configured order and the first match wins. An entry matches on
            // a case-insensitive equality with its trimmed Url, or on a regex match when its Regex
            // flag is set.
            UrlElementCollection urls = Urls;
            if (urls != null)
                foreach (UrlElement i in urls)
                    if (string.Equals(url, i.Url.TrimEnd('/', '\\'), StringComparison.OrdinalIgnoreCase) ||
                        (i.Regex && Regex.IsMatch(url, i.Url.TrimEnd('/', '\\'), RegexOptions.IgnoreCase | RegexOptions.Compiled)))
                    {
                        // An entry with a File renders that file with the plain base template;
                        // otherwise its Rewrite value is routed through Remap. The request ends
                        // here either way.
                        if (!Text.IsNullOrWhiteSpace(i.File))
                            this.RemapHandler(context, new Handler<alrevan.Theme.Template.TemplateBase>(), i.File);
                        else
                            this.Remap(context, i.Rewrite);
                        return;
                    }
        }
    }
}
