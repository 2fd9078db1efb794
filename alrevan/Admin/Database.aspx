<%@ Page Language="C#" MasterPageFile="~/Admin/Page.Master" Inherits="alrevan.Admin.Database" Title="数据库 - 管理中心" %>
<asp:Content ContentPlaceHolderID="contentTitlePlaceHolder" runat="server">数据库</asp:Content>
<asp:Content ContentPlaceHolderID="contentPlaceHolder" runat="server">
<table>
<tr><td>数据库</td><td><asp:Label ID="lblName" runat="server" /></td></tr>
<tr><td>大小</td><td><asp:Label ID="lblSize" runat="server" /></td></tr>
<tr><td>版本</td><td><asp:Label ID="lblVersion" runat="server" /></td></tr>
</table>
<p><asp:Button ID="btnBackup" runat="server" Text="备份数据库" OnClick="btnBackup_Click" /></p>
<web:Repeater ID="rptList" runat="server" OnItemCommand="rptList_ItemCommand">
<HeaderTemplate><table><tr><th>备份文件</th><th>大小</th><th>时间</th><th>操作</th></tr></HeaderTemplate>
<ItemTemplate><tr>
<td><%# Eval("Name") %></td><td><%# EvalLength %></td><td><%# Eval("CreationTime", "{0:yyyy-MM-dd HH:mm}") %></td>
<td><a href='Database.aspx?Action=Down&amp;FileName=<%# HttpUtility.UrlEncode((string)Eval("Name")) %>'>下载</a>
<asp:LinkButton runat="server" CommandName="Del" CommandArgument='<%# Eval("Name") %>' Text="删除" OnClientClick="return confirm('删除备份？');" /></td>
</tr></ItemTemplate>
<FooterTemplate></table></FooterTemplate>
<EmptyTemplate><p>(无备份)</p></EmptyTemplate>
</web:Repeater>
<p>执行 SQL<br /><asp:TextBox ID="txtSQL" runat="server" TextMode="MultiLine" Rows="5" Columns="80" /></p>
<p><asp:Button ID="btnSQL" runat="server" Text="执行" OnClick="btnSQL_Click" OnClientClick="return confirm('执行 SQL？');" /></p>
</asp:Content>
