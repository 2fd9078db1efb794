/*
 * Serves a themed page by rendering a template file. ProcessRequest clears the response, throws a
 * 503 when the site is disabled, applies output caching from the settings and then hands over to
 * the base handler. Process sets the content type and writes the parsed template. Activator is the
 * callback that copies user, request, response and session onto the template instance, and the
 * two-parameter form also sets its Model. Process.RemapHandler fills FileName, and ProcessWap may
 * replace ContentType, before the handler runs.
 */
using System;
using System.Web;
using System.Web.Razor;
using alrevan.BLL;
using alrevan.Common;
using alrevan.Model;
using alrevan.Theme.Template;

namespace alrevan.Theme
{
    public class Handler<TTemplate> : BaseHandler, IHandler
        where TTemplate : ITemplate
    {
        public Handler()
        {
            this.ContentType = "text/html";
        }

        private string fileName;
        public virtual string FileName { get => fileName; set => fileName = value; }

        public override void ProcessRequest(HttpContext context)
        {
            HttpResponse response = context.Response;
            response.Clear();

            //实例化BLL类
            alrevan.BLL.Setting bll = new alrevan.BLL.Setting();
            alrevan.Model.Setting setting = bll.Get();

            //关闭网站
            if (!setting.SiteEnabled)
                throw new HttpException(503, "网站维护中！");
            //输出缓存
            if (setting.CacheEnabled)
            {
                // Expiry is at least one minute: a CacheExpire of 0 or -5 gives now plus 1 minute,
                // and 10 gives now plus 10.
                response.Cache.SetExpires(DateTime.Now.AddMinutes(Math.Max(setting.CacheExpire, 1)));
                // CacheType is cast straight to HttpCacheability, so the stored number has to be
                // one of its values.
                response.Cache.SetCacheability((HttpCacheability)setting.CacheType);
            }

            base.ProcessRequest(context);
        }

        private string contentType;
        public string ContentType { get => contentType; set => contentType = value; }

        public override void Process()
        {
            Response.ContentType = this.ContentType;
            Response.Write(Parser.Parse<TTemplate>(this.FileName, null, this.Activator));
        }

        protected virtual void Activator(TTemplate instance)
        {
            instance.User = this.User;
            instance.Request = this.Request;
            instance.Response = this.Response;
            instance.Session = this.Session;
        }
    }

    public class Handler<TTemplate, TModel> : Handler<TTemplate>
         where TTemplate : ITemplate<TModel>
    {
        public Handler(TModel model)
        {
            this.Model = model;
        }

        private TModel model;
        public TModel Model { get => model; private set => model = value; }

        protected override void Activator(TTemplate instance)
        {
            // The base runs first so the request objects are in place before the model is set.
            base.Activator(instance);
            instance.Model = this.Model;
        }
    }
}
