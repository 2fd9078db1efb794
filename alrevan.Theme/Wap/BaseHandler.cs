/*
 * Serves a WAP page by rendering a Razor template. The constructor picks the template file from
 * the configured WAP theme. ProcessRequest applies the site-enabled and caching settings and hands
 * off to the common base handler, and Process parses the template and writes the result. The
 * callback passed to Parser.Parse fills each template instance with the user, request, response
 * and session. The two-parameter variant adds the page's model as well. Settings are read once at
 * construction, so a handler instance keeps that snapshot.
 */
using System;
using System.Linq;
using System.Web;
using alrevan.BLL;
using alrevan.WebControls;
using alrevan.Common;
using System.IO;
using System.Web.Hosting;
using alrevan.Theme.Template;
using alrevan.Model;

namespace alrevan.Theme.Wap
{
    /// <summary>
    /// 请求处理程序基类
    /// </summary>
    /// <typeparam name="TTemplate">模版类型</typeparam>
    class BaseHandler<TTemplate>:alrevan.Common.BaseHandler where TTemplate: ITemplate
    {
        /// <summary>
        /// 模版目录
        /// </summary>
        private string _ThemePath;

        /// <summary>
        /// 模版路径
        /// </summary>
        private string _Path;

        /// <summary>
        /// 配置
        /// </summary>
        private alrevan.Model.Setting _Setting;

        /// <summary>
        /// 初始化一个BaseHandler类的实例
        /// </summary>
        public BaseHandler(string fileName)
        {
            alrevan.BLL.Setting bll = new alrevan.BLL.Setting();
            alrevan.Model.Setting setting = bll.Get();
            this.Setting = setting;
            // The folder is ~/Theme/<WapTheme>/ mapped to a physical path; it ends in a slash so
            // fileName can be appended directly.
            this.ThemePath = HostingEnvironment.MapPath("~/Theme/" + setting.WapTheme + "/");
            string path = this.ThemePath + fileName;
            // Falls back to the VB Razor file: if index.cshtml is missing, the path becomes
            // index.vbhtml. The fallback path is not checked for existence.
            if (!File.Exists(path))
                path = System.IO.Path.ChangeExtension(path, "vbhtml");
            this.Path = path;
        }

        /// <summary>
        /// 获取模版目录
        /// </summary>
        public virtual string ThemePath { get { return this._ThemePath; } protected set { this._ThemePath = value; } }

        /// <summary>
        /// 获取模版路径
        /// </summary>
        public virtual string Path { get { return this._Path; } protected set { this._Path = value; } }

        /// <summary>
        /// 获取配置
        /// </summary>
        public virtual alrevan.Model.Setting Setting { get { return this._Setting; } private set { this._Setting = value; } }

        /// <summary>
        /// 响应请求
        /// </summary>
        /// <param name="context"></param>
        public override void ProcessRequest(HttpContext context)
        {
            HttpResponse response = context.Response;
            response.Clear();
            // When the site is disabled, a 503 is thrown before any output is written.
            if (!this.Setting.SiteEnabled) throw new HttpException(503,"网站维护中！");
            if (this.Setting.CacheEnabled)
            {
                // Expiry is at least one minute from now even if CacheExpire is 0 or negative.
                // CacheType is cast straight to HttpCacheability, so it must hold a valid member
                // value.
                response.Cache.SetExpires(DateTime.Now.AddMinutes(Math.Max(this.Setting.CacheExpire, 1)));
                response.Cache.SetCacheability((HttpCacheability)this.Setting.CacheType);
            }
            base.ProcessRequest(context);
            // The WML content type is applied only after the base handler has returned.
            response.ContentType = "text/vnd.wap.wml";
        }

        /// <summary>
        /// 响应请求
        /// </summary>
        public override void Process()
        {
            HttpResponse response = Response;
            // The callback fills the instance it receives and returns that same object; the string
            // returned by Parse becomes the response body.
            response.Write(Parser.Parse<TTemplate>(this.Path, delegate(TTemplate instance)
            {
                this.Activator(instance);
                return instance;
            }));
        }

        /// <summary>
        /// 激活模版实例
        /// </summary>
        /// <param name="instance"></param>
        protected virtual void Activator(TTemplate instance)
        {
            // Copies the per-request context from the handler onto the template so that template
            // code can use it.
            instance.User = this.User;
            instance.Request = this.Request;
            instance.Response = this.Response;
            instance.Session = this.Session;
        }
    }

    /// <summary>
    /// 请求处理程序基类
    /// </summary>
    /// <typeparam name="TTemplate">模版类型</typeparam>
    /// <typeparam name="TModel">模型类型</typeparam>
    class BaseHandler<TTemplate,TModel>:BaseHandler<TTemplate> where TTemplate:ITemplate<TModel>
    {
        /// <summary>
        /// 模型实例
        /// </summary>
        private TModel _Model;

        /// <summary>
        /// 初始化一个BaseHandler类的实例
        /// </summary>
        /// <param name="model"></param>
        public BaseHandler(TModel model,string fileName):base(fileName)
        {
            this.Model = model;
        }

        /// <summary>
        /// 获取模型实例
        /// </summary>
        public TModel Model { get { return this._Model; } private set { this._Model = value; } }

        /// <summary>
        /// 激活模版实例
        /// </summary>
        /// <param name="instance"></param>
        protected override void Activator(TTemplate instance)
        {
            // Base activation comes first and the model is added after it, so the template gets
            // both the request context and the data to render.
            base.Activator(instance);
            instance.Model = this.Model;
        }
    }
}
