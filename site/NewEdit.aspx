<%@ Page Language="C#" AutoEventWireup="true" ValidateRequest="false" CodeBehind="NewEdit.aspx.cs" Inherits="QCHAT2010v4_Admin.QCHATVADM_NewEdit" %>
<%@ Register TagPrefix="cc2" Namespace="Codefan.Controls" Assembly="QCHAT2010v4_Admin" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
<title>修改联盟新闻公告</title>
</head>
<body>
<form id="Form1" runat="server">
<table>
  <tr><th colspan="2">修改联盟新闻公告（编号 <asp:Label ID="lbid" runat="server" />）　<a href="NewList.aspx">返回列表</a></th></tr>
  <tr><td>标题</td><td><asp:TextBox ID="txttitle" runat="server" Columns="50" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="txttitle" Display="Dynamic" ErrorMessage="请填写标题" /></td></tr>
  <tr><td>分站</td><td><asp:DropDownList ID="dphost" runat="server" /></td></tr>
  <tr><td>内容</td><td><cc2:CodefanEditor ID="CodefanEditor1" runat="server" Columns="70" Rows="15" /></td></tr>
  <tr><td></td><td><asp:Button ID="btnAdd" runat="server" Text="保存修改" OnClick="btnAdd_Click" /></td></tr>
</table>
</form>
</body>
</html>
