<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Manager_Add.aspx.cs" Inherits="QCHAT2010v4_Admin.QCHATVADM_Manager_Add" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
<title>添加推广经理</title>
</head>
<body>
<form id="Form1" runat="server">
<table>
  <tr><th colspan="2">添加推广经理　<a href="Manager.aspx">返回列表</a></th></tr>
  <tr><td>帐号</td><td><asp:TextBox ID="txtAccount" runat="server" />
    <asp:RegularExpressionValidator ID="Regularexpressionvalidator2" runat="server" ControlToValidate="txtAccount" ValidationExpression="^[A-Za-z0-9_]+$" Display="Dynamic" ErrorMessage="帐号只能由字母、数字或下划线组成" />
    <asp:CustomValidator ID="CustomValidator1" runat="server" ControlToValidate="txtAccount" OnServerValidate="CustomValidator1_ServerValidate" Display="Dynamic" ErrorMessage="帐号长度须为3-12个字符" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtAccount" Display="Dynamic" ErrorMessage="请填写帐号" />
    <asp:CustomValidator ID="CustomValidator3" runat="server" ControlToValidate="txtAccount" OnServerValidate="CustomValidator3_ServerValidate" Display="Dynamic" ErrorMessage="此帐号已存在" /></td></tr>
  <tr><td>密码</td><td><asp:TextBox ID="txtpwd" runat="server" TextMode="Password" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="txtpwd" ValidationExpression="^[A-Za-z0-9_]+$" Display="Dynamic" ErrorMessage="密码只能由字母、数字或下划线组成" />
    <asp:CustomValidator ID="CustomValidator2" runat="server" ControlToValidate="txtpwd" OnServerValidate="CustomValidator2_ServerValidate" Display="Dynamic" ErrorMessage="密码长度须为6-16个字符" /></td></tr>
  <tr><td>确认密码</td><td><asp:TextBox ID="txtrepwd" runat="server" TextMode="Password" />
    <asp:CompareValidator ID="CompareValidator1" runat="server" ControlToValidate="txtrepwd" ControlToCompare="txtpwd" Display="Dynamic" ErrorMessage="两次输入的密码不一致" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtrepwd" Display="Dynamic" ErrorMessage="请再次输入密码" /></td></tr>
  <tr><td>分站</td><td><asp:DropDownList ID="dphost" runat="server" /></td></tr>
  <tr><td></td><td><asp:Button ID="btnAdd" runat="server" Text="添加" OnClick="btnAdd_Click" /></td></tr>
</table>
</form>
</body>
</html>
