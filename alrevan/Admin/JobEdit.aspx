<%@ Page Language="C#" MasterPageFile="~/Admin/Page.Master" Inherits="alrevan.Admin.JobEdit" %>
<asp:Content ContentPlaceHolderID="contentTitlePlaceHolder" runat="server"><asp:Label ID="lblTitle" runat="server" /></asp:Content>
<asp:Content ContentPlaceHolderID="contentPlaceHolder" runat="server">
<table>
<tr><td>职位名称</td><td><asp:TextBox ID="txtName" runat="server" /> <asp:RequiredFieldValidator runat="server" ControlToValidate="txtName" ErrorMessage="请输入职位名称" /> <asp:CheckBox ID="chkEnabled" runat="server" Text="启用" Checked="true" /></td></tr>
<tr><td>URL 重写</td><td><asp:TextBox ID="txtRewrite" runat="server" /></td></tr>
<tr><td>模板</td><td><asp:DropDownList ID="dropTheme" runat="server"><asp:ListItem Value="">(默认)</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>性质</td><td><asp:DropDownList ID="dropType" runat="server" /></td></tr>
<tr><td>地区</td><td><asp:TextBox ID="txtArea" runat="server" /></td></tr>
<tr><td>人数</td><td><asp:TextBox ID="txtCount" runat="server" Columns="4" /></td></tr>
<tr><td>月薪</td><td><asp:TextBox ID="txtSalary" runat="server" Columns="8" /></td></tr>
<tr><td>性别</td><td><asp:DropDownList ID="dropSex" runat="server" AppendDataBoundItems="true"><asp:ListItem Value="">不限</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>年龄</td><td><asp:TextBox ID="txtAge" runat="server" Columns="4" /></td></tr>
<tr><td>学历</td><td><asp:DropDownList ID="dropDegree" runat="server" AppendDataBoundItems="true"><asp:ListItem Value="">不限</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>工作经验</td><td><asp:DropDownList ID="dropExperience" runat="server" AppendDataBoundItems="true"><asp:ListItem Value="">不限</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>有效日期</td><td><asp:TextBox ID="txtEndDate" runat="server" /></td></tr>
<tr><td>职位描述</td><td><asp:TextBox ID="txtContent" runat="server" TextMode="MultiLine" Rows="10" Columns="70" /></td></tr>
</table>
<p><asp:Button ID="btnEdit" runat="server" OnClick="btnEdit_Click" /></p>
</asp:Content>
