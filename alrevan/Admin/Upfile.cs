/*
 * Base page for admin forms that upload files: on every load it registers a client variable named
 * upfilePar that holds the request's Cookie header passed through Text.UrlEncode.
 */
using System;
using alrevan.Common;

namespace alrevan.Admin
{
    public class Upfile : System.Web.UI.Page
    {
        protected virtual void Page_Load(object sender, EventArgs e)
        {
            Utils.RegisterClientScriptVar(ClientScript, GetType(), "upfilePar", "upfilePar",
                                               "Cookie=" + Text.UrlEncode(Request.Headers["Cookie"], null));
        }
    }
}
