<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="QCHATVADM_GirlManager_Add.aspx.cs" Inherits="QCHAT2010v4_Admin.QCHATVADM_GirlManager_Add" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
<title>添加主播经理人</title>
</head>
<body>
<form id="Form1" runat="server">
<table>
  <tr><th colspan="2">添加主播经理人</th></tr>
  <tr><td>帐号：</td><td><asp:TextBox ID="txtAccount" runat="server" MaxLength="12" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtAccount" ErrorMessage="请输入帐号" Display="Dynamic" />
    <asp:RegularExpressionValidator ID="Regularexpressionvalidator2" runat="server" ControlToValidate="txtAccount" ValidationExpression="^[A-Za-z0-9_]+$" ErrorMessage="帐号只能由字母、数字或下划线组成" Display="Dynamic" />
    <asp:CustomValidator ID="CustomValidator1" runat="server" ControlToValidate="txtAccount" OnServerValidate="CustomValidator1_ServerValidate" ErrorMessage="帐号长度须为3-12个字符" Display="Dynamic" />
    <asp:CustomValidator ID="CustomValidator3" runat="server" ControlToValidate="txtAccount" OnServerValidate="CustomValidator3_ServerValidate" ErrorMessage="该帐号已经存在" Display="Dynamic" /></td></tr>
  <tr><td>密码：</td><td><asp:TextBox ID="txtpwd" runat="server" TextMode="Password" MaxLength="16" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="txtpwd" ValidationExpression="^[A-Za-z0-9_]+$" ErrorMessage="密码只能由字母、数字或下划线组成" Display="Dynamic" />
    <asp:CustomValidator ID="CustomValidator2" runat="server" ControlToValidate="txtpwd" OnServerValidate="CustomValidator2_ServerValidate" ErrorMessage="密码长度须为6-16个字符" Display="Dynamic" /></td></tr>
  <tr><td>确认密码：</td><td><asp:TextBox ID="txtrepwd" runat="server" TextMode="Password" MaxLength="16" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtrepwd" ErrorMessage="请再次输入密码" Display="Dynamic" />
    <asp:CompareValidator ID="CompareValidator1" runat="server" ControlToValidate="txtrepwd" ControlToCompare="txtpwd" ErrorMessage="两次输入的密码不一致" Display="Dynamic" /></td></tr>
  <tr><td>所属分站：</td><td><asp:DropDownList ID="dphost" runat="server" /></td></tr>
  <tr><td colspan="2"><asp:Button ID="btnAdd" runat="server" Text="添加" OnClick="btnAdd_Click" /> <a href="GirlManager.aspx">返回列表</a></td></tr>
</table>
</form>
</body>
</html>
