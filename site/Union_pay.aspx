<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="QCHATVADM_Union_pay.aspx.cs" Inherits="QCHAT2010v4_Admin.QCHATVADM_Union_pay" %>
<%@ Register TagPrefix="cc1" Namespace="MyPaperControls" Assembly="QCHAT2010v4_Admin" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
<title>联盟充值明细</title>
</head>
<body>
<form id="Form1" runat="server">
<table>
  <tr><th colspan="3"><asp:Label ID="lbacc" runat="server" />（编号 <asp:Label ID="lbid" runat="server" />）<asp:Label ID="lbdate" runat="server" />充值明细
    <a href="Union_Statistics.aspx?theID=<%= Server.UrlEncode(lbid.Text) %>">返回统计</a></th></tr>
  <tr><td>会员帐号</td><td>充值金额</td><td>充值时间</td></tr>
  <asp:Repeater ID="Repeater1" runat="server"><ItemTemplate>
  <tr><td><%# Eval("manid") %></td><td><%# Eval("orderamount") %></td><td><%# Eval("ordertime") %></td></tr>
  </ItemTemplate></asp:Repeater>
  <tr><td colspan="3"><asp:Label ID="lbsum" runat="server" /></td></tr>
</table>
<cc1:MyPaper ID="MyPaper1" runat="server" PageSize="20" />
</form>
</body>
</html>
