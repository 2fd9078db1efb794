/*
 * Handler contract that Process fills with a template path and content type before remapping.
 */
using System.Web;

namespace alrevan.Theme
{
    public interface IHandler : IHttpHandler
    {
        string ContentType { get; set; }
        string FileName { get; set; }
        new void ProcessRequest(HttpContext context);
        void Process();
    }
}
