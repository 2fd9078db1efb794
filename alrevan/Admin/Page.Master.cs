/*
 * Acts as the admin master page and gates every page that uses it. OnInit sends the visitor to
 * Login.aspx with ErrorCode 1 unless they are forms-authenticated, with 2 unless they are in the
 * Admin role, and with 3 if the account is locked. OnPreRender then shows the site name and the
 * current user in the header.
 */
using System;
using System.Security.Principal;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using alrevan.BLL;
using alrevan.Common;

namespace alrevan.Admin
{
    public class Page : System.Web.UI.MasterPage
    {
        protected HtmlForm form1;
        protected Label lblUserName;
        protected HyperLink lnkLogo;
        protected ContentPlaceHolder contentTitlePlaceHolder;
        protected ContentPlaceHolder contentPlaceHolder;

        protected override void OnInit(EventArgs e)
        {
            var user = Page.User;
            var identity = user.Identity;

            if (!identity.IsAuthenticated || identity.AuthenticationType != "Forms")
            {
                // Response.Redirect(string) ends the request, so the later checks run only when
                // the earlier ones pass.
                Response.Redirect(ResolveUrl("Login.aspx?ErrorCode=1"));
            }

            if (!user.IsInRole("Admin"))
            {
                Response.Redirect(ResolveUrl("Login.aspx?ErrorCode=2"));
            }

            // The cast requires the principal to implement alrevan.Model.IPrincipal, which carries
            // the user record with its lock flag.
            if (((alrevan.Model.IPrincipal)user).User.IsLock)
            {
                Response.Redirect(ResolveUrl("Login.aspx?ErrorCode=3"));
            }

            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected override void OnPreRender(EventArgs e)
        {
            var setting = new alrevan.BLL.Setting();
            var item = setting.Get();

            //网站名称
            lnkLogo.Text = Text.HtmlEncode(item.SiteName) + "管理中心";

            var user = ((alrevan.Model.IPrincipal)Page.User).User;
            lblUserName.Text = Text.HtmlEncode(user.RealName) + "(" + user.UserName + ")";
            base.OnPreRender(e);
        }
    }
}
