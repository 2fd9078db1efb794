<%@ Page Language="C#" MasterPageFile="~/Admin/Page.Master" Inherits="alrevan.Admin.PostList" Title="文章管理 - 管理中心" %>
<asp:Content ContentPlaceHolderID="contentTitlePlaceHolder" runat="server">文章管理</asp:Content>
<asp:Content ContentPlaceHolderID="contentPlaceHolder" runat="server">
<p>标题 <asp:TextBox ID="txtTitle" runat="server" />
<asp:DropDownList ID="dropCategoryID" runat="server" AppendDataBoundItems="true"><asp:ListItem Value="">全部栏目</asp:ListItem></asp:DropDownList>
<asp:DropDownList ID="dropEnabled" runat="server">
<asp:ListItem Value="">全部状态</asp:ListItem>
<asp:ListItem Value="True">启用</asp:ListItem>
<asp:ListItem Value="False">停用</asp:ListItem>
</asp:DropDownList>
<asp:Button ID="btnSearch" runat="server" Text="搜索" OnClick="btnSearch_Click" /></p>
<web:Repeater ID="rptList" runat="server" OnItemCommand="rptList_ItemCommand">
<HeaderTemplate><table><tr><th>编号</th><th>标题</th><th>浏览</th><th>评论</th><th>发表时间</th><th>状态</th><th>操作</th></tr></HeaderTemplate>
<ItemTemplate><tr>
<td><%# Eval("PostID") %></td><td><a href='<%# Eval("Url") %>' target="_blank"><%# EvalTitle %></a></td>
<td><%# Eval("ViewCount") %></td><td><%# Eval("CommentCount") %></td><td><%# Eval("PostDate", "{0:yyyy-MM-dd HH:mm}") %></td>
<td><asp:LinkButton runat="server" CommandName="EnabledToggle" CommandArgument='<%# Eval("PostID") %>' Text='<%# (bool)Eval("Enabled") ? "启用" : "停用" %>' /></td>
<td><asp:LinkButton runat="server" CommandName="Del" CommandArgument='<%# Eval("PostID") %>' Text="删除" OnClientClick="return confirm('删除文章？');" /></td>
</tr></ItemTemplate>
<FooterTemplate></table></FooterTemplate>
<EmptyTemplate><p>(无文章)</p></EmptyTemplate>
</web:Repeater>
<web:Pager ID="pager" runat="server" PageSize="20" OnPageIndexChanged="pager_PageIndexChanged" />
</asp:Content>
