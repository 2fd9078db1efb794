<%@ Page Language="C#" MasterPageFile="~/Admin/Page.Master" Inherits="alrevan.Admin.ThemeList" Title="主题管理 - 管理中心" %>
<asp:Content ContentPlaceHolderID="contentTitlePlaceHolder" runat="server">主题管理</asp:Content>
<asp:Content ContentPlaceHolderID="contentPlaceHolder" runat="server">
<web:Repeater ID="rptList" runat="server" OnItemCommand="rptList_ItemCommand">
<HeaderTemplate><table><tr><th>目录</th><th>名称</th><th>版本</th><th>作者</th><th>类型</th><th>操作</th></tr></HeaderTemplate>
<ItemTemplate><tr>
<td><%# Eval("Dir") %><%# (bool)Eval("Checked") ? "（使用中）" : "" %></td><td><a href='<%# Eval("Url") %>' target="_blank"><%# Eval("Name") %></a></td>
<td><%# Eval("Version") %></td><td><%# Eval("Author") %></td><td><%# (bool)Eval("Wap") ? "WAP" : "网站" %></td>
<td><asp:LinkButton runat="server" CommandName="Use" CommandArgument='<%# Eval("Dir") %>' Text="使用" Visible='<%# !(bool)Eval("Wap") %>' />
<asp:LinkButton runat="server" CommandName="UseWap" CommandArgument='<%# Eval("Dir") %>' Text="使用" Visible='<%# (bool)Eval("Wap") %>' />
<a href='ThemeEdit.aspx?Path=<%# Eval("Dir") %>'>编辑</a>
<asp:LinkButton runat="server" CommandName="Copy" CommandArgument='<%# Eval("Dir") %>' Text="复制" />
<asp:LinkButton runat="server" CommandName="Del" CommandArgument='<%# Eval("Dir") %>' Text="删除" OnClientClick="return confirm('删除主题？');" /></td>
</tr></ItemTemplate>
<FooterTemplate></table></FooterTemplate>
</web:Repeater>
</asp:Content>
