<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="QCHATVADM_OrderSo.aspx.cs" Inherits="QCHAT2010v4_Admin.QCHATVADM_OrderSo" %>
<%@ Register TagPrefix="cc1" Namespace="MyPaperControls" Assembly="QCHAT2010v4_Admin" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
<title>订单查询结果</title>
</head>
<body>
<form id="Form1" runat="server">
<table>
  <tr><th colspan="10">订单查询结果 <a href="Search.aspx">重新查询</a></th></tr>
  <tr><td>订单号</td><td>帐号</td><td>金额</td><td>通道</td><td>时间</td><td>交易号</td><td>IP</td><td>主播</td><td>状态</td><td>分站</td></tr>
  <asp:Repeater ID="Repeater1" runat="server"><ItemTemplate>
  <tr><td><%# Eval("orderid") %></td><td><a href="Member_Edit.aspx?userid=<%# Eval("manid") %>"><%# Eval("manid") %></a></td><td><%# Eval("orderamount") %></td><td><%# Eval("ctitle") %></td><td><%# Eval("ordertime", "{0:yyyy-MM-dd HH:mm:ss}") %></td><td><%# Eval("dealId") %></td><td><%# Eval("payip") %></td><td><%# Eval("isvip") %></td><td><%# Eval("payStatus").ToString() == "0" ? "已支付" : Eval("payStatus").ToString() == "-1" ? "失败" : "未支付" %></td><td><%# Eval("fz") %></td></tr>
  </ItemTemplate></asp:Repeater>
  <tr><td colspan="10"><asp:Label ID="lbsum" runat="server" /></td></tr>
</table>
<cc1:MyPaper ID="MyPaper1" runat="server" PageSize="20" />
</form>
</body>
</html>
