<%@ Page Language="C#" MasterPageFile="~/Admin/Page.Master" Inherits="alrevan.Admin.Default" Title="管理中心" %>
<asp:Content ContentPlaceHolderID="contentTitlePlaceHolder" runat="server">管理首页</asp:Content>
<asp:Content ContentPlaceHolderID="contentPlaceHolder" runat="server">
<table>
<tr><td>文章数</td><td><asp:Label ID="lblPostCount" runat="server" /></td></tr>
<tr><td>评论数</td><td><asp:Label ID="lblCommentCount" runat="server" /></td></tr>
<tr><td>用户数</td><td><asp:Label ID="lblUserCount" runat="server" /></td></tr>
<tr><td>数据库</td><td><asp:Label ID="lblDatabase" runat="server" /></td></tr>
<tr><td>附件</td><td><asp:Label ID="lblUpfile" runat="server" /></td></tr>
<tr><td>建站时间</td><td><asp:Label ID="lblCreateDate" runat="server" /></td></tr>
<tr><td>网站目录</td><td><asp:Label ID="lblWebDir" runat="server" /></td></tr>
<tr><td>程序版本</td><td><asp:Label ID="lblVersion" runat="server" /></td></tr>
<tr><td>服务器名</td><td><asp:Label ID="lblServerName" runat="server" /></td></tr>
<tr><td>服务器IP</td><td><asp:Label ID="lblServerIP" runat="server" /></td></tr>
<tr><td>CPU</td><td><asp:Label ID="lblCPU" runat="server" /></td></tr>
<tr><td>操作系统</td><td><asp:Label ID="lblOS" runat="server" /></td></tr>
<tr><td>.NET 版本</td><td><asp:Label ID="lblNet" runat="server" /></td></tr>
<tr><td>Web 服务器</td><td><asp:Label ID="lblServer" runat="server" /></td></tr>
<tr><td>数据库版本</td><td><asp:Label ID="lblSQLServer" runat="server" /></td></tr>
</table>
<p>
<asp:Button ID="btnClearCache" runat="server" Text="清除缓存" OnClick="btnClearCache_Click" />
<asp:Button ID="btnSettingSumup" runat="server" Text="统计系统数据" OnClick="btnSettingSumup_Click" />
<asp:Button ID="btnCategorySumup" runat="server" Text="统计栏目数据" OnClick="btnCategorySumup_Click" />
<asp:Button ID="btnPostSumup" runat="server" Text="统计文章数据" OnClick="btnPostSumup_Click" />
<asp:Button ID="btnUserSumup" runat="server" Text="统计用户数据" OnClick="btnUserSumup_Click" />
<asp:Button ID="btnJobSumup" runat="server" Text="统计招聘数据" OnClick="btnJobSumup_Click" />
<asp:Button ID="btnUpfileSumup" runat="server" Text="统计附件数据" OnClick="btnUpfileSumup_Click" />
</p>
</asp:Content>
