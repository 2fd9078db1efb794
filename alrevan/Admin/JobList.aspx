<%@ Page Language="C#" MasterPageFile="~/Admin/Page.Master" Inherits="alrevan.Admin.JobList" Title="职位管理 - 管理中心" %>
<asp:Content ContentPlaceHolderID="contentTitlePlaceHolder" runat="server">职位管理</asp:Content>
<asp:Content ContentPlaceHolderID="contentPlaceHolder" runat="server">
<p>职位 <asp:TextBox ID="txtName" runat="server" /> 地区 <asp:TextBox ID="txtArea" runat="server" />
<asp:Button ID="btnSearch" runat="server" Text="搜索" OnClick="btnSearch_Click" /> <a href="JobEdit.aspx">发布职位</a></p>
<web:Repeater ID="rptList" runat="server" OnItemCommand="rptList_ItemCommand">
<HeaderTemplate><table><tr><th>编号</th><th>职位</th><th>地区</th><th>浏览</th><th>应聘</th><th>发布时间</th><th>状态</th><th>操作</th></tr></HeaderTemplate>
<ItemTemplate><tr>
<td><%# Eval("JobID") %></td><td><a href='<%# Eval("Url") %>' target="_blank"><%# EvalName %></a></td><td><%# EvalArea %></td>
<td><%# Eval("ViewCount") %></td><td><%# Eval("TryCount") %></td><td><%# Eval("CreateDate", "{0:yyyy-MM-dd}") %></td>
<td><asp:LinkButton runat="server" CommandName="EnabledToggle" CommandArgument='<%# Eval("JobID") %>' Text='<%# (bool)Eval("Enabled") ? "启用" : "停用" %>' /></td>
<td><a href='JobEdit.aspx?JobID=<%# Eval("JobID") %>'>编辑</a>
<asp:LinkButton runat="server" CommandName="Del" CommandArgument='<%# Eval("JobID") %>' Text="删除" OnClientClick="return confirm('删除职位？');" /></td>
</tr></ItemTemplate>
<FooterTemplate></table></FooterTemplate>
<EmptyTemplate><p>(无职位)</p></EmptyTemplate>
</web:Repeater>
<web:Pager ID="pager" runat="server" PageSize="20" OnPageIndexChanged="pager_PageIndexChanged" />
</asp:Content>
