<%@ Page Language="C#" MasterPageFile="~/Admin/Page.Master" Inherits="alrevan.Admin.JobTryList" Title="应聘管理 - 管理中心" %>
<asp:Content ContentPlaceHolderID="contentTitlePlaceHolder" runat="server">应聘管理</asp:Content>
<asp:Content ContentPlaceHolderID="contentPlaceHolder" runat="server">
<p>姓名 <asp:TextBox ID="txtRealName" runat="server" /> 职位 <asp:TextBox ID="txtJobName" runat="server" /> 联系方式 <asp:TextBox ID="txtContact" runat="server" />
<asp:Button ID="btnSearch" runat="server" Text="搜索" OnClick="btnSearch_Click" /></p>
<web:Repeater ID="rptList" runat="server" OnItemCommand="rptList_ItemCommand">
<HeaderTemplate><table><tr><th>姓名</th><th>年龄</th><th>职位</th><th>联系方式</th><th>投递时间</th><th>操作</th></tr></HeaderTemplate>
<ItemTemplate><tr>
<td><%# EvalRealName %></td><td><%# EvalAge %></td><td><a href='<%# Eval("JobUrl") %>' target="_blank"><%# EvalJobName %></a></td>
<td><%# EvalContact %></td><td><%# Eval("PostDate", "{0:yyyy-MM-dd HH:mm}") %></td>
<td><a href='JobTryView.aspx?TryID=<%# Eval("TryID") %>'>查看</a>
<asp:LinkButton runat="server" CommandName="Del" CommandArgument='<%# Eval("TryID") %>' Text="删除" OnClientClick="return confirm('删除应聘？');" /></td>
</tr></ItemTemplate>
<FooterTemplate></table></FooterTemplate>
<EmptyTemplate><p>(无应聘)</p></EmptyTemplate>
</web:Repeater>
<web:Pager ID="pager" runat="server" PageSize="20" OnPageIndexChanged="pager_PageIndexChanged" />
</asp:Content>
