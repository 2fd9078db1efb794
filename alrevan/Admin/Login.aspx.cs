using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using alrevan.Model;
using alrevan.BLL;
using alrevan.Common;

namespace alrevan.Admin
{

    /// <summary>
    /// 管理员登录
    /// </summary>
    public class Login : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected TextBox txtUserName;
        protected TextBox txtPassWord;
        protected TextBox txtAuthcode;
        protected Button btnLogin;
        protected Label lblCopy;

        /// <summary>
        /// 页面执行过程中
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            var setting = new BLL.Setting();
            var config = setting.Get();
            string year = Convert.ToString(config.CreateDate.Year);
            // Shows a year range only once the current year is past the creation year. A site
            // created two years ago shows the creation year, a hyphen and the current year.
            if (DateTime.Now.Year > config.CreateDate.Year)
            {
                year += "-" + DateTime.Now.Year;
            }

            // Falls back to the request host when no site name is set, and encodes the result
            // because the label renders it as HTML.
            lblCopy.Text = year + " " + Text.HtmlEncode(Text.IifNullOrWhiteSpace(config.SiteName, Request.Url.Host));
            if (!IsPostBack)
            {
                // Logout is handled only on a first request and matched case-insensitively. Any
                // other value moves on to the ErrorCode messages.
                if (string.Equals(Request.QueryString["Action"], "Logout", StringComparison.OrdinalIgnoreCase))
                {
                    System.Web.Security.FormsAuthentication.SignOut();
                }
                else
                {
                    switch (Request.QueryString["ErrorCode"])
                    {
                        case "1":
                            Utils.ShowError(this, "还未登录，请先登录");
                            break;
                        case "2":
                            Utils.ShowError(this, "没有权限进行管理");
                            break;
                        case "3":
                            Utils.ShowError(this, "帐号被锁定，无法进行操作");
                            break;

                    }
                }
            }
            // Focus goes to the password box once a user name is filled in, as after a failed
            // attempt.
            Form.DefaultFocus = Text.IsNullOrWhiteSpace(txtUserName.Text) ? txtUserName.ClientID : txtPassWord.ClientID;
            Form.DefaultButton = btnLogin.UniqueID;
        }

        /// <summary>
        /// 点击登录按钮
        /// </summary>
        protected void btnLogin_Click(object sender, EventArgs e)
        {
          
            if (IsValid)
            {
                //检查验证码是否正确
                object authCode = Session["Authcode"];
                // A missing session code also fails the check, and the comparison is
                // case-sensitive.
                if (authCode == null || !string.Equals(txtAuthcode.Text, authCode.ToString()))
                {
                    Utils.ShowError(this, "验证码错误");
                    return;
                }
                //验证码只用一次
                Session.Remove("Authcode");

                BLL.User bll = new BLL.User();

                // The password goes through Text.HashMD5, so the lookup compares hashes instead of
                // the typed text.
                Model.User user = bll.GetByUserNameAndPassWord(txtUserName.Text, Text.HashMD5(txtPassWord.Text));
                if (user == null)
                {
                    Utils.ShowError(this, "用户名或密码错误");
                    return;
                }
                if (user.IsLock)
                {
                    Utils.ShowError(this, "帐号被锁定，无法登陆");
                    return;
                }

                // BLL.User.Login receives the request and response, and the browser is then sent
                // to the admin root.
                bll.Login(user, Request, Response);
                Response.Redirect("./");
            }
        }
    }
}
