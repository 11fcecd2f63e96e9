<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Manager_Billing.aspx.cs" Inherits="QCHAT2010v4_Admin.QCHATVADM_Manager_Billing" %>
<%@ Register TagPrefix="cc1" Namespace="MyPaperControls" Assembly="QCHAT2010v4_Admin" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
<title>推广经理结算记录</title>
</head>
<body>
<form id="Form1" runat="server">
<table>
  <tr><th colspan="9">推广经理下属联盟结算记录　<a href="Manager.aspx">返回列表</a></th></tr>
  <tr><td>编号</td><td>联盟帐号</td><td>推广佣金</td><td>下线佣金</td><td>申请时间</td><td>结算时间</td><td>状态</td><td>备注</td><td>操作</td></tr>
  <asp:Repeater ID="Repeater1" runat="server"><ItemTemplate>
  <tr><td><%# Eval("bid") %></td><td><%# Eval("account") %></td><td><%# Eval("bpmoney") %></td><td><%# Eval("bdmoney") %></td><td><%# Eval("btimeadd") %></td><td><%# Eval("btimeover") %></td>
    <td><%# Eval("bzt").ToString() == "1" ? "已结算" : "未结算" %></td><td><%# Eval("babout") %></td><td><a href="Billing_Edit.aspx?bid=<%# Eval("bid") %>">结算</a></td></tr>
  </ItemTemplate></asp:Repeater>
  <tr><td colspan="9"><asp:Label ID="lbsum" runat="server" /></td></tr>
</table>
<cc1:MyPaper ID="MyPaper1" runat="server" PageSize="20" />
</form>
</body>
</html>
