/*
 * An abstract ASP.NET HTTP handler base class. ProcessRequest copies the request, response, server
 * utility, session and user from the HttpContext into properties that only this class can set,
 * defaults the content type to text/html, and then calls the subclass's Process. Process reads
 * those properties and writes its output through the helpers: WriteJSON serializes an object and
 * ends the response, RedirectBack redirects to a local path, and OutputXml gives an XML writer
 * over the response. IRequiresSessionState makes the session available to Process.
 */
using System.Web;
using System.Web.Script.Serialization;
using System.Web.SessionState;

using System.Xml;

using System.Security.Principal;

namespace alrevan.Common
{
    /// <summary>
    /// 处理基类
    /// </summary>
    public abstract class BaseHandler : IHttpHandler, IRequiresSessionState
    {
        /// <summary>
        /// These fields hold the current request's objects. ProcessRequest is the only code that
        /// sets them, so they are null until it runs.
        /// </summary>
        private HttpRequest _Request;
        private HttpResponse _Response;
        private HttpServerUtility _Server;
        private HttpSessionState _Session;
        private IPrincipal _User;

        /// <summary>
        /// 处理
        /// </summary>
        public abstract void Process();

        /// <summary>
        /// 处理请求
        /// </summary>
        /// <param name="context"></param>
        public virtual void ProcessRequest(HttpContext context)
        {
            this.Request = context.Request;
            this.Response = context.Response;
            // This is the default content type. WriteJSON and OutputXml change it when they are
            // used.
            this.Response.ContentType = "text/html";
            this.Server = context.Server;
            this.Session = context.Session;
            this.User = context.User;
            // Process runs last, so it can rely on every property above being assigned.
            this.Process();
        }

        /// <summary>
        /// 获取 HttpRequest
        /// </summary>
        public virtual HttpRequest Request
        {
            get { return _Request; }
            private set { _Request = value; }
        }
        /// <summary>
        /// 获取 HttpResponse
        /// </summary>
        public virtual HttpResponse Response
        {
            get { return _Response; }
            private set { _Response = value; }
        }
        /// <summary>
        /// 获取 HttpServerUtility
        /// </summary>
        public virtual HttpServerUtility Server
        {
            get { return _Server; }
            private set { _Server = value; }
        }
        /// <summary>
        /// 获取 HttpSessionState
        /// </summary>
        public virtual HttpSessionState Session
        {
            get { return _Session; }
            private set { _Session = value; }
        }
        /// <summary>
        /// 获取安全主体
        /// </summary>
        public virtual IPrincipal User
        {
            get { return _User; }
            private set { _User = value; }
        }

        /// <summary>
        /// 向客户端写入 JSON
        /// </summary>
        /// <param name="value"></param>
        public virtual void WriteJSON(object value)
        {
            Response.ContentType = "application/json";
            Response.Write(new JavaScriptSerializer().Serialize(value));
            // Response.End stops request processing, so code after a WriteJSON call in Process
            // does not run.
            Response.End();
        }

        /// <summary>
        /// 跳转到请求的 Url 参数；它不是本站的路径（以 / 开头，而非 // 或 /\）时跳回来源页，没有来源页时跳到首页
        /// </summary>
        public virtual void RedirectBack()
        {
            string url = Request["Url"];
            if (url == null || !url.StartsWith("/") || url.StartsWith("//") || url.StartsWith("/\\"))
                url = Request.UrlReferrer == null ? "/" : Request.UrlReferrer.ToString();
            Response.Redirect(url);
        }

        /// <summary>
        /// 获取对客户端输出流
        /// </summary>
        public virtual XmlTextWriter OutputXml
        {
            get
            {
                // Each read resets the content type and returns a new writer over Response.Output.
                Response.ContentType = "text/xml";
                return new XmlTextWriter(Response.Output);
            }
        }

        public virtual bool IsReusable
        {
            // Returning false stops ASP.NET from reusing an instance, which matters because the
            // fields hold state for one request.
            get { return false; }
        }
    }
}
