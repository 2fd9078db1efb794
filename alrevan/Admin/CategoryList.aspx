<%@ Page Language="C#" MasterPageFile="~/Admin/Frame.master" Inherits="alrevan.Admin.CategoryList" Title="栏目管理 - 管理中心" %>
<asp:Content ContentPlaceHolderID="contentTitlePlaceHolder" runat="server">栏目管理</asp:Content>
<asp:Content ContentPlaceHolderID="contentLeftPlaceHolder" runat="server">
<web:Repeater ID="rptList" runat="server" OnItemCommand="rptList_ItemCommand">
<HeaderTemplate><table><tr><th>名称</th><th>排序</th><th>文章</th><th>评论</th><th>操作</th></tr></HeaderTemplate>
<ItemTemplate><tr>
<td><asp:HiddenField ID="hidSelectID" runat="server" Value='<%# Eval("CategoryID") %>' /><asp:TextBox ID="txtName" runat="server" Text='<%# Eval("Name") %>' /></td>
<td><asp:TextBox ID="txtDisplayOrder" runat="server" Columns="4" Text='<%# Eval("DisplayOrder") %>' /></td>
<td><%# Eval("PostCount") %></td><td><%# Eval("CommentCount") %></td>
<td><a href='<%# Eval("Url") %>' target="_blank">查看</a>
<asp:LinkButton runat="server" CommandName="Edit" CommandArgument='<%# Eval("CategoryID") %>' Text="编辑" />
<asp:LinkButton runat="server" CommandName="Del" CommandArgument='<%# Eval("CategoryID") %>' Text="删除" OnClientClick="return confirm('删除栏目？');" /></td>
</tr></ItemTemplate>
<FooterTemplate></table></FooterTemplate>
<EmptyTemplate><p>(无栏目)</p></EmptyTemplate>
</web:Repeater>
<p><asp:Button ID="btnUpdateList" runat="server" Text="更新列表" OnClick="btnUpdateList_Click" /></p>
</asp:Content>
<asp:Content ContentPlaceHolderID="contentRightPlaceHolder" runat="server">
<h3><asp:Label ID="lblSubTitle" runat="server" /></h3>
<p>名称 <asp:TextBox ID="txtName" runat="server" /> <asp:RequiredFieldValidator runat="server" ControlToValidate="txtName" ErrorMessage="请输入栏目名称" ValidationGroup="Edit" /></p>
<p><asp:CheckBox ID="chkRssEnabled" runat="server" Text="输出 RSS" Checked="true" /> <asp:CheckBox ID="chkMapEnabled" runat="server" Text="输出网站地图" Checked="true" /></p>
<p>URL 重写 <asp:TextBox ID="txtRewrite" runat="server" /></p>
<p>首页模板 <asp:DropDownList ID="dropHomeTheme" runat="server"><asp:ListItem Value="">(列表)</asp:ListItem></asp:DropDownList></p>
<p>列表模板 <asp:DropDownList ID="dropListTheme" runat="server"><asp:ListItem Value="">(默认)</asp:ListItem></asp:DropDownList></p>
<p>文章模板 <asp:DropDownList ID="dropPostTheme" runat="server"><asp:ListItem Value="">(默认)</asp:ListItem></asp:DropDownList></p>
<p>排序 <asp:TextBox ID="txtDisplayOrder" runat="server" Columns="4" Text="0" /></p>
<p><asp:Button ID="btnEdit" runat="server" OnClick="btnEdit_Click" ValidationGroup="Edit" /> <asp:Button ID="btnCancel" runat="server" Text="取消" OnClick="btnCancel_Click" /></p>
</asp:Content>
