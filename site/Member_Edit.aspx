<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="QCHATVADM_Member_Edit.cs" Inherits="QCHAT2010v4_Admin.QCHATVADM_Member_Edit" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
<title>会员修改</title>
</head>
<body>
<form id="Form1" runat="server">
<table>
  <tr><th colspan="2">会员修改</th></tr>
  <tr><td>帐号：</td><td><asp:Label ID="lbAccount" runat="server" /></td></tr>
  <tr><td>分站：</td><td><asp:DropDownList ID="dphost" runat="server" /></td></tr>
  <tr><td>昵称：</td><td><asp:TextBox ID="txtName" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtName" ErrorMessage="请填写昵称" Display="Dynamic" />
    <asp:CustomValidator ID="CustomValidator1" runat="server" ControlToValidate="txtName" OnServerValidate="CustomValidator1_ServerValidate" ErrorMessage="该昵称已被使用" Display="Dynamic" /></td></tr>
  <tr><td>新密码：</td><td><asp:TextBox ID="txtpwd" runat="server" TextMode="Password" /> 不修改请留空
    <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="txtpwd" ValidationExpression="^[A-Za-z0-9_]{6,20}$" ErrorMessage="密码为6-20位字母、数字或下划线" Display="Dynamic" /></td></tr>
</table>
<asp:Panel ID="Panel1" runat="server">
<table>
  <tr><th colspan="2">主播参数</th></tr>
  <tr><td>欢迎词：</td><td><asp:TextBox ID="txtnotic" runat="server" TextMode="MultiLine" /></td></tr>
  <tr><td>银行帐号：</td><td><asp:TextBox ID="txtbank" runat="server" /></td></tr>
  <tr><td>分成比例：</td><td><asp:TextBox ID="txtco1" runat="server" />&amp;<asp:TextBox ID="txtco2" runat="server" />&amp;<asp:TextBox ID="txtco3" runat="server" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="txtco1" ValidationExpression="^\d+$" ErrorMessage="分成比例须为数字" Display="Dynamic" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator3" runat="server" ControlToValidate="txtco2" ValidationExpression="^\d+$" ErrorMessage="分成比例须为数字" Display="Dynamic" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator4" runat="server" ControlToValidate="txtco3" ValidationExpression="^\d+$" ErrorMessage="分成比例须为数字" Display="Dynamic" /></td></tr>
  <tr><td>兑点比例：</td><td><asp:TextBox ID="txtduidot" runat="server" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator6" runat="server" ControlToValidate="txtduidot" ValidationExpression="^\d+$" ErrorMessage="兑点比例须为数字" Display="Dynamic" /></td></tr>
  <tr><td>显示视频：</td><td><asp:DropDownList ID="dpshowflv" runat="server">
    <asp:ListItem Value="1" Text="显示" />
    <asp:ListItem Value="0" Text="不显示" />
  </asp:DropDownList></td></tr>
  <tr><td>经理人帐号：</td><td><asp:TextBox ID="txtmanager" runat="server" /></td></tr>
</table>
</asp:Panel>
<p><asp:Button ID="btnEdit" runat="server" Text="保存修改" OnClick="btnEdit_Click" /></p>
<p><asp:DropDownList ID="dplevel" runat="server">
    <asp:ListItem Value="3" Text="VIP" />
    <asp:ListItem Value="4" Text="富豪" />
    <asp:ListItem Value="5" Text="超级富豪" />
  </asp:DropDownList>
  <asp:Button ID="btnvip" runat="server" Text="提升等级" OnClick="btnvip_Click" CausesValidation="false" /></p>
<p><a href="Member.aspx">返回会员列表</a></p>
</form>
</body>
</html>
