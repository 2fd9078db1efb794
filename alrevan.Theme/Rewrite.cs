/*
 * Hooks BeginRequest to route requests whose physical file does not exist; requests for existing
 * files are left alone. A host equal to the WAP domain, with WAP enabled and a WAP section
 * present, goes to ProcessWap. Any other request goes to Process, with a new instance created for
 * each request.
 */
using System;
using System.IO;
using System.Web;
using alrevan.Model;
using alrevan.BLL;

namespace alrevan.Theme
{
    public class Rewrite : IHttpModule
    {
        public void Init(HttpApplication context)
        {
            context.BeginRequest += delegate
            {
                HttpRequest request = context.Request;
                //只处理不存在的文件请求
                if (File.Exists(request.PhysicalPath))
                    return;

                //实例化BLL类
                    alrevan.BLL.Setting bll = new alrevan.BLL.Setting();
                    alrevan.Model.Setting setting = bll.Get();

                    //手机网站请求处理
                    if (Parser.CONFIGWAP != null && setting.WapEnabled && String.Equals(request.Url.Host, setting.WapDomain, StringComparison.OrdinalIgnoreCase))
                        new ProcessWap().Init(context);
                    else
                        //桌面网站请求处理
                        new Process().Init(context);

            };
        }

        /// <summary>
        /// Nothing to release, since the module keeps no state of its own.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
