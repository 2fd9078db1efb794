/*
 * Handles comment requests by dispatching on the Action parameter, and only Post does any work.
 * Post hands the request, response, session and user to the business-layer Comment.Post, then
 * answers with the Result as JSON when Ajax is 1, or otherwise redirects back.
 */
using System;
using System.Web;
using System.Web.Routing;
using System.Web.Security;
using alrevan.Model;
using alrevan.Common;
using alrevan.BLL;

namespace alrevan.API
{
    public class Comment : BaseHandler
    {
        public override void Process()
        {
            switch (Request["Action"])
            {
                case "Post":
                    Post();
                    break;
                // An unknown or missing action falls through, and the handler writes nothing.
                default:
                    break;
            }

        }

        private void Post()
        {
            HttpRequest request = Request;
            HttpResponse response = Response;
            alrevan.BLL.Comment bll = new alrevan.BLL.Comment();
            Result result = bll.Post(request, response, Session, User, false);
            //是否 AJAX 提交
            if (request["Ajax"] == "1")
            {
                WriteJSON(result);
                return;
            }
            //普通跳转
            RedirectBack();
        }
    }
}
