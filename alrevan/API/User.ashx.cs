/*
 * Answers account requests chosen by the "Action" parameter. "Logout" clears the
 * forms-authentication ticket, and "Info" writes the current user's details as JSON. Any other
 * value, or a missing one, writes an empty body, and every response is marked no-cache.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Security.Principal;
using alrevan.Model;
using alrevan.Common;

namespace alrevan.API
{
    public class User : BaseHandler
    {
        public override void Process()
        {
            var request = this.Request;
            var response = this.Response;

            response.Clear();
            response.Cache.SetCacheability(HttpCacheability.NoCache);
            response.Cache.SetNoStore();

            var action = request["Action"];
            // Actions are matched with case-sensitive string equality.
            switch (action)
            {
                case "Logout": FormsAuthentication.SignOut(); break;
                case "Info": Info(); break;
            }
        }

        private void Info()
        {
            var identity = this.User.Identity;
            // Only forms-authenticated principals are cast below; any other identity type, or an
            // anonymous one, falls through to the null reply.
            if (identity.IsAuthenticated && identity.AuthenticationType == "Forms")
            {
                var user = ((alrevan.Model.IPrincipal) this.User).User;
                
                // A locked account gets error -1 and no profile fields, so callers can tell it
                // apart from a signed-in user, which gets error 0.
                if (user.IsLock)
                {
                    WriteJSON(new { error = -1, msg = "用户被锁定" });
                }
                else
                {
                    WriteJSON(new
                    {
                        error = 0,
                        userid = user.UserID,
                        username = user.UserName,
                        realname = user.RealName,
                        email = user.Email
                    });
                }

            }
            else
            {
                // A JSON null signals that no forms user is signed in.
                WriteJSON(null);
            }
        }
    }
}
