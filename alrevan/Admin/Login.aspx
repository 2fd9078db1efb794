<%@ Page Language="C#" Inherits="alrevan.Admin.Login" %>
<!DOCTYPE html>
<html>
<head runat="server">
<meta charset="utf-8" />
<title>登录 - 管理中心</title>
<script src="admin.js"></script>
<style>.msg-info { color: green; } .msg-error { color: red; }</style>
</head>
<body>
<form id="form1" runat="server">
<h2>管理中心登录</h2>
<div id="msg"></div>
<p>用户名 <asp:TextBox ID="txtUserName" runat="server" /> <asp:RequiredFieldValidator runat="server" ControlToValidate="txtUserName" ErrorMessage="请输入用户名" /></p>
<p>密码 <asp:TextBox ID="txtPassWord" runat="server" TextMode="Password" /> <asp:RequiredFieldValidator runat="server" ControlToValidate="txtPassWord" ErrorMessage="请输入密码" /></p>
<p>验证码 <asp:TextBox ID="txtAuthcode" runat="server" Columns="4" /> <asp:RequiredFieldValidator runat="server" ControlToValidate="txtAuthcode" ErrorMessage="请输入验证码" /> <img src="/API/Authcode.ashx" alt="验证码" /></p>
<p><asp:Button ID="btnLogin" runat="server" Text="登录" OnClick="btnLogin_Click" /></p>
<p>&copy; <asp:Label ID="lblCopy" runat="server" /></p>
</form>
</body>
</html>
