using System.Web;
using alrevan.Model;
using alrevan.BLL;

namespace alrevan.Theme.Wap
{
    /// <summary>
    /// 首页处理程序
    /// </summary>
    class Home:IHttpHandler
    {
        #region IHttpHandler Members

        /// <summary>
        /// 是否可重用
        /// </summary>
        public virtual bool IsReusable
        {
            // Return false in case your Managed Handler cannot be reused for another request.
            // Usually this would be false in case you have some state information preserved per request.
            get { return false; }
        }


        /// <summary>
        /// 响应请求
        /// </summary>
        public void ProcessRequest(HttpContext context)
        {
            alrevan.BLL.Setting bll = new alrevan.BLL.Setting();
            alrevan.Model.Setting setting = bll.Get();
            // The WAP home page renders nothing itself; it redirects to the site URL from
            // settings.
            context.Response.Redirect(setting.SiteUrl);
        }
        #endregion

        
    }
}
