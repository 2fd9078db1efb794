<%@ Page Language="C#" MasterPageFile="~/Admin/Page.Master" Inherits="alrevan.Admin.JobTryView" Title="查看应聘 - 管理中心" %>
<asp:Content ContentPlaceHolderID="contentTitlePlaceHolder" runat="server">查看应聘</asp:Content>
<asp:Content ContentPlaceHolderID="contentPlaceHolder" runat="server">
<table>
<tr><td>姓名</td><td><asp:Label ID="lblRealName" runat="server" /></td></tr>
<tr><td>性别</td><td><asp:Label ID="lblSex" runat="server" /></td></tr>
<tr><td>婚姻</td><td><asp:Label ID="lblWedding" runat="server" /></td></tr>
<tr><td>出生日期</td><td><asp:Label ID="lblBday" runat="server" /></td></tr>
<tr><td>毕业学校</td><td><asp:Label ID="lblSchool" runat="server" /></td></tr>
<tr><td>联系方式</td><td><asp:Label ID="lblContact" runat="server" /></td></tr>
<tr><td>联系地址</td><td><asp:Label ID="lblAddr" runat="server" /></td></tr>
<tr><td>附件</td><td><asp:Label ID="lblFileUrl" runat="server" /> <asp:HyperLink ID="lnkFileUrl" runat="server" Text="下载" /></td></tr>
<tr><td>IP</td><td><asp:Label ID="lblIPAddr" runat="server" /> <asp:HyperLink ID="lnkIPAddr" runat="server" Target="_blank" Text="查询" /></td></tr>
<tr><td>投递时间</td><td><asp:Label ID="lblPostDate" runat="server" /></td></tr>
<tr><td>教育经历</td><td><asp:TextBox ID="txtEducationNote" runat="server" TextMode="MultiLine" ReadOnly="true" Rows="5" Columns="70" /></td></tr>
<tr><td>工作经历</td><td><asp:TextBox ID="txtWorkNote" runat="server" TextMode="MultiLine" ReadOnly="true" Rows="5" Columns="70" /></td></tr>
<tr><td>备注</td><td><asp:TextBox ID="txtRemark" runat="server" TextMode="MultiLine" ReadOnly="true" Rows="3" Columns="70" /></td></tr>
</table>
<p><a href="JobTryList.aspx">返回列表</a></p>
</asp:Content>
