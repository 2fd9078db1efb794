<%@ Page Language="C#" MasterPageFile="~/Admin/Frame.master" Inherits="alrevan.Admin.LinkList" Title="友情链接 - 管理中心" %>
<asp:Content ContentPlaceHolderID="contentTitlePlaceHolder" runat="server">友情链接</asp:Content>
<asp:Content ContentPlaceHolderID="contentLeftPlaceHolder" runat="server">
<web:Repeater ID="rptList" runat="server" OnItemCommand="rptList_ItemCommand">
<HeaderTemplate><table><tr><th>名称</th><th>地址</th><th>标志</th><th>排序</th><th>操作</th></tr></HeaderTemplate>
<ItemTemplate><tr>
<td><%# Eval("Name") %></td><td><%# Eval("Url") %></td><td><%# EvalLogo %></td><td><%# Eval("DisplayOrder") %></td>
<td><asp:LinkButton runat="server" CommandName="Edit" CommandArgument='<%# Eval("LinkID") %>' Text="编辑" />
<asp:LinkButton runat="server" CommandName="Del" CommandArgument='<%# Eval("LinkID") %>' Text="删除" OnClientClick="return confirm('删除连接？');" /></td>
</tr></ItemTemplate>
<FooterTemplate></table></FooterTemplate>
<EmptyTemplate><p>(无连接)</p></EmptyTemplate>
</web:Repeater>
</asp:Content>
<asp:Content ContentPlaceHolderID="contentRightPlaceHolder" runat="server">
<h3><asp:Label ID="lblSubTitle" runat="server" /></h3>
<p>名称 <asp:TextBox ID="txtName" runat="server" /> <asp:RequiredFieldValidator runat="server" ControlToValidate="txtName" ErrorMessage="请输入链接名称" ValidationGroup="Edit" /></p>
<p>地址 <asp:TextBox ID="txtUrl" runat="server" /> <asp:RequiredFieldValidator runat="server" ControlToValidate="txtUrl" ErrorMessage="请输入链接地址" ValidationGroup="Edit" /></p>
<p>标志 <asp:TextBox ID="txtLogo" runat="server" /></p>
<p>排序 <asp:TextBox ID="txtDisplayOrder" runat="server" Columns="4" Text="0" /></p>
<p><asp:Button ID="btnEdit" runat="server" OnClick="btnEdit_Click" ValidationGroup="Edit" /> <asp:Button ID="btnCancel" runat="server" Text="取消" OnClick="btnCancel_Click" /></p>
</asp:Content>
