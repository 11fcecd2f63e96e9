<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Manager_Edit.aspx.cs" Inherits="QCHAT2010v4_Admin.QCHATVADM_Manager_Edit" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
<title>修改推广经理</title>
</head>
<body>
<form id="Form1" runat="server">
<table>
  <tr><th colspan="2">修改推广经理　<a href="Manager.aspx">返回列表</a></th></tr>
  <tr><td>帐号</td><td><asp:Label ID="lbaccount" runat="server" /></td></tr>
  <tr><td>新密码</td><td><asp:TextBox ID="txtpwd" runat="server" TextMode="Password" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="txtpwd" ValidationExpression="^[A-Za-z0-9_]+$" Display="Dynamic" ErrorMessage="密码只能由字母、数字或下划线组成" />
    <asp:CustomValidator ID="CustomValidator2" runat="server" ControlToValidate="txtpwd" OnServerValidate="CustomValidator2_ServerValidate" Display="Dynamic" ErrorMessage="密码长度须为6-16个字符" /></td></tr>
  <tr><td>确认密码</td><td><asp:TextBox ID="txtrepwd" runat="server" TextMode="Password" />
    <asp:CompareValidator ID="CompareValidator1" runat="server" ControlToValidate="txtrepwd" ControlToCompare="txtpwd" Display="Dynamic" ErrorMessage="两次输入的密码不一致" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtrepwd" Display="Dynamic" ErrorMessage="请再次输入密码" /></td></tr>
  <tr><td>分站</td><td><asp:DropDownList ID="dphost" runat="server" /></td></tr>
  <tr><td></td><td><asp:Button ID="btnEdit" runat="server" Text="保存修改" OnClick="btnEdit_Click" /></td></tr>
</table>
</form>
</body>
</html>
