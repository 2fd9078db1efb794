/*
 * Template page contract: site settings, plus the user, request, response and session that
 * Handler.Activator copies onto each instance.
 */
using System.Security.Principal;
using System.Web;
using System.Web.SessionState;
using alrevan.Model;

namespace alrevan.Theme.Template
{
    /// <summary>
    /// 定义模板页对象基接口
    /// </summary>
    public interface ITemplate: Muban.Template.IFileTemplate
    {
        Setting Setting { get; }
        System.Security.Principal.IPrincipal User { get; set; }
        HttpRequest Request { get; set; }
        HttpResponse Response { get; set; }
        HttpSessionState Session { get; set; }
    }
}
