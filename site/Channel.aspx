<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Channel.aspx.cs" Inherits="QCHAT2010v4_Admin.Channel" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
<title>充值通道</title>
</head>
<body>
<form id="Form1" runat="server">
<table>
  <tr><th colspan="3">充值通道设置</th></tr>
  <tr><td>网银充值</td><td>每元点数：<asp:TextBox ID="txtbankpoint" runat="server" /></td><td>费率：<asp:TextBox ID="txtbankcps" runat="server" /></td></tr>
  <tr><td>手机充值</td><td>每元点数：<asp:TextBox ID="txtmobilpoint" runat="server" /></td><td>费率：<asp:TextBox ID="txtmobilcps" runat="server" /></td></tr>
  <tr><td colspan="3"><asp:Button ID="btnEdit" runat="server" Text="保存修改" OnClick="btnEdit_Click" /></td></tr>
</table>
</form>
</body>
</html>
