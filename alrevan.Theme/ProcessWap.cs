/*
 * Handles requests on the WAP domain by reusing Process's routing with mobile overrides. Desktop
 * browsers are redirected to the main site unless WAP debug is on. Otherwise the inherited Init
 * runs without rewrite lookups, takes configured entries from the WAP section and loads templates
 * from the WAP theme folder. Categories, posts and jobs use fixed file names.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Hosting;
using alrevan.Common;
using alrevan.Model;
using alrevan.Theme.Configuration;

namespace alrevan.Theme
{
    class ProcessWap : Process
    {
        /// <summary>
        /// The Comment, JobTry and JobList pages inherited from Process also pass through this
        /// override, so they load from the WAP folder too.
        /// </summary>
        public override void RemapHandler(HttpApplication context, IHandler handler, string fileName)
        {
            alrevan.BLL.Setting bll = new alrevan.BLL.Setting();
            alrevan.Model.Setting setting = bll.Get();
            // The folder falls back to Wap when WapTheme is blank.
            string dir = HostingEnvironment.MapPath("~/Theme/" + Text.IifNullOrWhiteSpace(setting.WapTheme, "Wap") + "/");
            string filePath = dir + fileName;
            //自动选择模板页面
            if (!File.Exists(filePath))
                filePath = Path.ChangeExtension(filePath, "vbhtml");
            handler.FileName = filePath;
            //WAP内容类型
            if (Parser.CONFIGWAP != null)
                handler.ContentType = Text.IifNullOrWhiteSpace(Parser.CONFIGWAP.ContentType, "text/vnd.wap.wml");
            context.Context.RemapHandler(handler);
        }

        public override void Category(HttpApplication context, Category item)
        {
            // Category home templates and per-item themes are ignored here.
            RemapHandler(context, new Handler<alrevan.Theme.Template.Category.TemplateList, Category>(item), "List.cshtml");
        }

        public override void Post(HttpApplication context, Post item)
        {
            RemapHandler(context, new Handler<alrevan.Theme.Template.Post.Template, Post>(item), "Post.cshtml");
        }

        public override void Job(HttpApplication context, Job item)
        {
            RemapHandler(context, new Handler<alrevan.Theme.Template.Job.Template, Job>(item), "Job.cshtml");
        }

        /// <summary>
        /// 伪静态解析
        /// </summary>
        /// <param name="context">根IHttpModule.BeginRequest</param>
        /// <param name="url">原始URL</param>
        public override bool Rewrite(HttpApplication context, string url)
        {
            // Returning false skips RewriteItem lookups, so only Remap routes and WAP entries
            // apply.
            return false;
        }

        public override UrlElementCollection Urls
        {
            get
            {
                return Parser.CONFIGWAP == null ? null : Parser.CONFIGWAP.Urls;
            }
        }

        public override void Init(HttpApplication context)
        {
            HttpRequest request = context.Request;

            //如果Internet浏览器则直接跳转到首页
            string userAgent = request.UserAgent;
            // A case-insensitive match of Windows in the user agent sends the request to Home. A
            // null agent, a missing WAP section or Debug set to true skips the redirect.
            if (userAgent != null && Parser.CONFIGWAP != null && !Parser.CONFIGWAP.Debug && userAgent.IndexOf("Windows", StringComparison.OrdinalIgnoreCase) != -1)
            {
                context.Context.RemapHandler(new Home());
                return;
            }
            base.Init(context);
        }

        class Home: IHttpHandler
        {
            public void ProcessRequest(HttpContext context)
            {
                alrevan.BLL.Setting bll = new alrevan.BLL.Setting();
                alrevan.Model.Setting setting = bll.Get();
                context.Response.Redirect(setting.SiteUrl);
            }

            public virtual bool IsReusable
            {
                get
                {
                    return false;
                }
            }
        }
    }
}
