<%@ Page Language="C#" AutoEventWireup="true" ValidateRequest="false" CodeBehind="QCHATVADM_HelpAdd.cs" Inherits="QCHAT2010v4_Admin.QCHATVADM_HelpAdd" %>
<%@ Register TagPrefix="cc2" Namespace="Codefan.Controls" Assembly="QCHAT2010v4_Admin" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
<title>添加帮助说明</title>
</head>
<body>
<form id="Form1" runat="server">
<table>
  <tr><th colspan="2">添加帮助说明　<a href="HelpList.aspx">返回列表</a></th></tr>
  <tr><td>标题</td><td><asp:TextBox ID="txttitle" runat="server" Columns="50" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="txttitle" Display="Dynamic" ErrorMessage="请填写标题" /></td></tr>
  <tr><td>类别</td><td><asp:DropDownList ID="dphelp" runat="server">
    <asp:ListItem Value="1">新手入门</asp:ListItem><asp:ListItem Value="2">充值帮助</asp:ListItem><asp:ListItem Value="3">视频聊天</asp:ListItem><asp:ListItem Value="4">常见问题</asp:ListItem>
  </asp:DropDownList></td></tr>
  <tr><td>内容</td><td><cc2:CodefanEditor ID="CodefanEditor1" runat="server" Columns="70" Rows="15" /></td></tr>
  <tr><td></td><td><asp:Button ID="btnAdd" runat="server" Text="添加" OnClick="btnAdd_Click" /></td></tr>
</table>
</form>
</body>
</html>
