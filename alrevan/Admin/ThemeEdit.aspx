<%@ Page Language="C#" MasterPageFile="~/Admin/Page.Master" Inherits="alrevan.Admin.ThemeEdit" Title="编辑主题 - 管理中心" %>
<asp:Content ContentPlaceHolderID="contentTitlePlaceHolder" runat="server"><asp:Label ID="lblTitle" runat="server" /></asp:Content>
<asp:Content ContentPlaceHolderID="contentPlaceHolder" runat="server">
<web:Repeater ID="rptList" runat="server" OnItemCommand="rptList_ItemCommand">
<HeaderTemplate><table><tr><th>文件</th><th>大小</th><th>修改时间</th><th>操作</th></tr></HeaderTemplate>
<ItemTemplate><tr>
<td><%# Eval("Name") %></td><td><%# EvalLength %></td><td><%# Eval("LastWriteTime", "{0:yyyy-MM-dd HH:mm}") %></td>
<td><asp:LinkButton runat="server" CommandName="Edit" CommandArgument='<%# Eval("Name") %>' Text="编辑" />
<asp:LinkButton runat="server" CommandName="Del" CommandArgument='<%# Eval("Name") %>' Text="删除" OnClientClick="return confirm('删除文件？');" /></td>
</tr></ItemTemplate>
<FooterTemplate></table></FooterTemplate>
</web:Repeater>
<p>文件 <asp:Label ID="lblPath" runat="server" /></p>
<p><asp:TextBox ID="txtContent" runat="server" TextMode="MultiLine" Rows="25" Columns="100" /></p>
<p><asp:Button ID="btnSave" runat="server" Text="保存文件" OnClick="btnSave_Click" Enabled="false" />
新文件名 <asp:TextBox ID="txtName" runat="server" /> <asp:RequiredFieldValidator runat="server" ControlToValidate="txtName" ErrorMessage="请输入文件名" ValidationGroup="New" /> <asp:Button ID="btnNew" runat="server" Text="以此内容新建" OnClick="btnNew_Click" ValidationGroup="New" /></p>
<p><a href="ThemeList.aspx">返回主题列表</a></p>
</asp:Content>
