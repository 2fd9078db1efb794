/*
 * Application class whose only active handler rebuilds the request's principal after forms
 * authentication. It splits the ticket's UserData on commas and wraps the result with the identity
 * in a Principal. The other lifecycle handlers are empty.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using alrevan.BLL;

namespace alrevan
{
    public class Global : HttpApplication
    {
        protected void Application_Start(object sender, EventArgs e)
        {
        }

        protected void Session_Start(object sender, EventArgs e)
        {
        }

        protected void Application_BeginRequest(object sender, EventArgs e)
        {
        }

        protected void Application_AuthenticateRequest(object sender, EventArgs e)
        {
            if (Request.IsAuthenticated)
            {
                // The cast assumes forms authentication. UserData such as "Admin,Editor" yields
                // two strings, which are passed to Principal.
                FormsIdentity identity = (FormsIdentity)User.Identity;
                Context.User = new Principal(identity, identity.Ticket.UserData.Split(','));
            }
        }

        protected void Application_Error(object sender, EventArgs e)
        {
        }

        protected void Session_End(object sender, EventArgs e)
        {
        }

        protected void Application_End(object sender, EventArgs e)
        {
        }
    }
}
