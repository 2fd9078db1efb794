<%@ Page Language="C#" MasterPageFile="~/Admin/Page.Master" Inherits="alrevan.Admin.Setting" Title="网站设置 - 管理中心" %>
<asp:Content ContentPlaceHolderID="contentTitlePlaceHolder" runat="server">网站设置</asp:Content>
<asp:Content ContentPlaceHolderID="contentPlaceHolder" runat="server">
<table>
<tr><td>网站名称</td><td><asp:TextBox ID="txtSiteName" runat="server" /> <asp:RequiredFieldValidator runat="server" ControlToValidate="txtSiteName" ErrorMessage="请输入网站名称" /></td></tr>
<tr><td>网站地址</td><td><asp:TextBox ID="txtSiteUrl" runat="server" /></td></tr>
<tr><td>关键字</td><td><asp:TextBox ID="txtMetaKeyWord" runat="server" /></td></tr>
<tr><td>描述</td><td><asp:TextBox ID="txtMetaDescr" runat="server" /></td></tr>
<tr><td>网站开关</td><td><asp:CheckBox ID="chkSiteEnabled" runat="server" Text="开放网站" /> <asp:CheckBox ID="chkAuthcodeEnabled" runat="server" Text="评论验证码" /></td></tr>
<tr><td>浏览统计</td><td><asp:DropDownList ID="dropTotalType" runat="server">
<asp:ListItem Value="1">每次访问都计数</asp:ListItem>
<asp:ListItem Value="2">每人每天只计一次</asp:ListItem>
</asp:DropDownList></td></tr>
<tr><td>网站地图</td><td><asp:CheckBox ID="chkMapEnabled" runat="server" Text="开启" /> 条数 <asp:TextBox ID="txtMapRowCount" runat="server" Columns="4" /> <asp:CompareValidator runat="server" ControlToValidate="txtMapRowCount" Operator="DataTypeCheck" Type="Integer" ErrorMessage="请输入整数" /></td></tr>
<tr><td>WAP</td><td><asp:CheckBox ID="chkWapEnabled" runat="server" Text="开启" /> 域名 <asp:TextBox ID="txtWapDomain" runat="server" /></td></tr>
<tr><td>QQ 登录</td><td><asp:CheckBox ID="chkOAuthQzoneEnabled" runat="server" Text="开启" /> AppID <asp:TextBox ID="txtOAuthQzoneAppID" runat="server" /> AppKey <asp:TextBox ID="txtOAuthQzoneAppKey" runat="server" /></td></tr>
<tr><td>页面缓存</td><td><asp:CheckBox ID="chkCacheEnabled" runat="server" Text="开启" /> 分钟 <asp:TextBox ID="txtCacheExpire" runat="server" Columns="4" /> <asp:CompareValidator runat="server" ControlToValidate="txtCacheExpire" Operator="DataTypeCheck" Type="Integer" ErrorMessage="请输入整数" />
<asp:DropDownList ID="dropCacheType" runat="server">
<asp:ListItem Value="1">NoCache</asp:ListItem>
<asp:ListItem Value="2">Private</asp:ListItem>
<asp:ListItem Value="3">Server</asp:ListItem>
<asp:ListItem Value="4">Public</asp:ListItem>
<asp:ListItem Value="5">ServerAndPrivate</asp:ListItem>
</asp:DropDownList></td></tr>
<tr><td>评论</td><td><asp:CheckBox ID="chkCommentEnabled" runat="server" Text="允许评论" />
<asp:DropDownList ID="dropCommentSort" runat="server">
<asp:ListItem Value="0">旧的在前</asp:ListItem>
<asp:ListItem Value="1">新的在前</asp:ListItem>
</asp:DropDownList>
<asp:DropDownList ID="dropCommentAudit" runat="server">
<asp:ListItem Value="0">人工审核</asp:ListItem>
<asp:ListItem Value="1">自动通过</asp:ListItem>
<asp:ListItem Value="2">无脏词时自动通过</asp:ListItem>
</asp:DropDownList>
每页 <asp:TextBox ID="txtCommentPageSize" runat="server" Columns="4" /> <asp:RequiredFieldValidator runat="server" ControlToValidate="txtCommentPageSize" ErrorMessage="请输入每页条数" /> <asp:CompareValidator runat="server" ControlToValidate="txtCommentPageSize" Operator="DataTypeCheck" Type="Integer" ErrorMessage="请输入整数" /></td></tr>
<tr><td>脏词（逗号分隔）</td><td><asp:TextBox ID="txtCommentDirty" runat="server" TextMode="MultiLine" Rows="3" Columns="60" /></td></tr>
<tr><td>RSS</td><td><asp:CheckBox ID="chkRssEnabled" runat="server" Text="开启" /> 条数 <asp:TextBox ID="txtRssRowCount" runat="server" Columns="4" /> <asp:CompareValidator runat="server" ControlToValidate="txtRssRowCount" Operator="DataTypeCheck" Type="Integer" ErrorMessage="请输入整数" />
<asp:DropDownList ID="dropRssShowType" runat="server">
<asp:ListItem Value="1">不输出描述</asp:ListItem>
<asp:ListItem Value="2">输出摘要</asp:ListItem>
<asp:ListItem Value="3">输出内容前200字</asp:ListItem>
<asp:ListItem Value="4">输出全文</asp:ListItem>
</asp:DropDownList></td></tr>
<tr><td>列表每页</td><td><asp:TextBox ID="txtPageSize" runat="server" Columns="4" /> <asp:RequiredFieldValidator runat="server" ControlToValidate="txtPageSize" ErrorMessage="请输入每页条数" /> <asp:CompareValidator runat="server" ControlToValidate="txtPageSize" Operator="DataTypeCheck" Type="Integer" ErrorMessage="请输入整数" /></td></tr>
<tr><td>图片水印</td><td><asp:CheckBox ID="chkPicMaskEnabled" runat="server" Text="开启" /> 水印图片 <asp:TextBox ID="txtPicMaskFile" runat="server" />
<asp:DropDownList ID="dropPicMaskPos" runat="server">
<asp:ListItem Value="1">左上</asp:ListItem>
<asp:ListItem Value="2">中上</asp:ListItem>
<asp:ListItem Value="4">右上</asp:ListItem>
<asp:ListItem Value="16">左中</asp:ListItem>
<asp:ListItem Value="32">中间</asp:ListItem>
<asp:ListItem Value="64">右中</asp:ListItem>
<asp:ListItem Value="256">左下</asp:ListItem>
<asp:ListItem Value="512">中下</asp:ListItem>
<asp:ListItem Value="1024">右下</asp:ListItem>
</asp:DropDownList>
质量 <asp:DropDownList ID="dropPicQuality" runat="server">
<asp:ListItem>100</asp:ListItem><asp:ListItem>90</asp:ListItem><asp:ListItem>80</asp:ListItem>
<asp:ListItem>70</asp:ListItem><asp:ListItem>60</asp:ListItem><asp:ListItem>50</asp:ListItem>
</asp:DropDownList></td></tr>
<tr><td>页头代码</td><td><asp:TextBox ID="txtCodeHead" runat="server" TextMode="MultiLine" Rows="3" Columns="60" /></td></tr>
<tr><td>页尾代码</td><td><asp:TextBox ID="txtCodeFoot" runat="server" TextMode="MultiLine" Rows="3" Columns="60" /></td></tr>
</table>
<p><asp:Button ID="btnSave" runat="server" Text="保存设置" OnClick="btnSave_Click" /></p>
</asp:Content>
