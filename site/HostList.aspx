<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="HostList.aspx.cs" Inherits="QCHAT2010v4_Admin.QCHATVADM_HostList" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
<title>分站列表</title>
</head>
<body>
<form id="Form1" runat="server">
<table>
  <tr><th colspan="5">分站列表 <a href="HostManager.aspx">分站管理员</a></th></tr>
  <tr><td>编号</td><td>分站</td><td>IP</td><td>管理员</td><td>操作</td></tr>
  <asp:Repeater ID="Repeater1" runat="server"><ItemTemplate>
  <tr><td><%# Eval("hid") %></td><td><%# Eval("hostTitel") %></td><td><%# Eval("hostip") %></td><td><%# Eval("account") %></td>
    <td><asp:LinkButton ID="lbPay" runat="server" OnCommand="pay_Click" CommandName='<%# Eval("hid") %>'>收入统计</asp:LinkButton></td></tr>
  </ItemTemplate></asp:Repeater>
</table>
</form>
</body>
</html>
