/*
 * Serves a theme page. The constructor loads the site settings and resolves the theme folder.
 * ProcessRequest applies the maintenance switch and output caching. Process then compiles the file
 * named by Path through Parser and writes the result. Before rendering, Activator hands the
 * template the request's User, Request, Response and Session, and the two-parameter variant also
 * sets Model.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Caching;
using System.Web.Hosting;
using alrevan.BLL;
using alrevan.Common;
using alrevan.Model;
using Template = alrevan.Theme.Template;

namespace alrevan.Theme
{
    /// <summary>
    /// Derived handlers either override Path or set it in their constructor; the base itself never
    /// assigns Path.
    /// </summary>
    abstract class BaseHandler<TTemplate> : Common.BaseHandler where TTemplate : alrevan.Theme.Template.ITemplate
    {
        #region Constructors

        public BaseHandler()
        {
            var setting = new BLL.Setting().Get();
            Setting = setting;
            // A blank Theme setting falls back to the Default folder. The trailing slash lets
            // subclasses append a bare file name, e.g. ~/Theme/Default/ plus Ask.cshtml.
            ThemePath = HostingEnvironment.MapPath("~/Theme/" + Text.IifNullOrWhiteSpace(setting.Theme, "Default") + "/");
        }

        #endregion

        #region Properties
        string _themePath, _path;
        Model.Setting _setting;

        public virtual string ThemePath
        {
            get { return _themePath; }
            protected set { _themePath = value; }
        }

        public virtual string Path
        {
            get { return _path; }
            protected set { _path = value; }
        }

        public virtual Model.Setting Setting
        {
            get { return _setting; }
            private set { _setting = value; }
        }
        #endregion

        public override void ProcessRequest(HttpContext context)
        {
            var response = context.Response;
            response.Clear();

            // A disabled site ends the request here with HTTP 503, before any caching or rendering
            // takes place.
            if (!Setting.SiteEnabled)
                throw new HttpException(503, "网站维护中！");

            if (Setting.CacheEnabled)
            {
                // Math.Max keeps the expiry at least one minute, so a CacheExpire of 0 or -5 still
                // caches for 1 minute; CacheType is cast directly to HttpCacheability.
                response.Cache.SetExpires(DateTime.Now.AddMinutes(Math.Max(Setting.CacheExpire, 1)));
                response.Cache.SetCacheability((HttpCacheability)Setting.CacheType);
            }

            base.ProcessRequest(context);
        }

        public override void Process()
        {
            var response = Response;
            response.Write(Parser.Parse<TTemplate>(Path, instance =>
            {
                Activator(instance);
                return instance;
            }));
        }
        protected virtual void Activator(TTemplate instance)
        {
            instance.User = User;
            instance.Request = Request;
            instance.Response = Response;
            instance.Session = Session;
        }
    }

    /// <summary>
    /// Adds a model, which Activator assigns to the template after the base has filled in the
    /// request objects.
    /// </summary>
    abstract class BaseHandler<TTemplate, TModel> : BaseHandler<TTemplate> where TTemplate : alrevan.Theme.Template.ITemplate<TModel>
    {
        #region Constructors

        public BaseHandler(TModel model)
        {
            this.Model = model;
        }

        #endregion

        #region Properties
        TModel _model;

        public TModel Model
        {
            get { return _model; }
            private set { _model = value; }
        }
        #endregion

        protected override void Activator(TTemplate instance)
        {
            base.Activator(instance);
            instance.Model = this.Model;
        }
    }
}
