/*
 * Receives job application submissions. Process clears the response and turns off caching before
 * it dispatches on Action, and only TryPost does any work. TryPost passes the request, response,
 * session and server utility to the business-layer JobTry.Post. It then returns the Result in one
 * of three ways, chosen by request flags checked in order: Ajax, then Frame, then a plain
 * redirect.
 */
using System;
using System.Web;
using System.Web.Caching;
using System.Web.Routing;
using System.Web.Script.Serialization;
using System.Web.Security;
using alrevan.Model;
using alrevan.Common;
using alrevan.BLL;
using alrevan.DBUtility;

namespace alrevan.API
{
    public class Job : BaseHandler
    {
        public override void Process()
        {
            HttpRequest request = Request;
            HttpResponse response = Response;
            response.Clear();
            response.Cache.SetCacheability(HttpCacheability.NoCache);
            response.Cache.SetNoStore();

            switch (request["Action"])
            {
                case "TryPost":
                    TryPost();
                    break;
                default:
                    break;
            }
        }

        private void TryPost()
        {
            HttpRequest request = Request;
            HttpResponse response = Response;
            alrevan.BLL.JobTry bll = new alrevan.BLL.JobTry();
            Result result = bll.Post(request, response, Session, Server);
            //是否 AJAX 提交
            if (request["Ajax"] == "1")
            {
                WriteJSON(result);
                return;
            }
            //是否 IFRAME 提交
            if (request["Frame"] == "1")
            {
                // A form posted into a hidden iframe gets the Result serialized to JSON inside a
                // script that calls a completion function on the parent page. End then stops the
                // response so nothing else is appended after the script.
                response.Write(@"<script type=""text/javascript"">parent.$.Job.Try._complete(" + new JavaScriptSerializer().Serialize(result) + @");</script>");
                response.End();
                return;
            }
            //普通跳转
            RedirectBack();
        }
    }
}
