<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="QCHATVADM_HostPay.cs" Inherits="QCHAT2010v4_Admin.QCHATVADM_HostPay" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
<title>分站收入</title>
</head>
<body>
<form id="Form1" runat="server">
<table>
  <tr><th colspan="4">分站收入 <a href="HostList.aspx">返回分站列表</a></th></tr>
  <tr><td>日期</td><td>分站</td><td>充值笔数</td><td>充值金额</td></tr>
  <asp:Repeater ID="Repeater1" runat="server"><ItemTemplate>
  <tr><td><%# Eval("paydate") %></td><td><%# Eval("payfz") %></td><td><%# Eval("paysum") %></td><td><%# Eval("paymoney") %></td></tr>
  </ItemTemplate></asp:Repeater>
</table>
</form>
</body>
</html>
