<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="QCHATVADM_Union_Statistics.aspx.cs" Inherits="QCHAT2010v4_Admin.QCHATVADM_Union_Statistics" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
<title>联盟统计</title>
</head>
<body>
<form id="Form1" runat="server">
<table>
  <tr><th colspan="3">联盟统计：<asp:Label ID="lbacc" runat="server" />（编号 <asp:Label ID="lbid" runat="server" />）　<a href="Deputy.aspx">返回列表</a></th></tr>
  <tr><td colspan="3">从 <asp:TextBox ID="txtBeginDate" runat="server" Columns="10" /> 到 <asp:TextBox ID="txtEndDate" runat="server" Columns="10" />（yyyy-MM-dd）
    <asp:Button ID="btnso" runat="server" Text="查询" OnClick="btnso_Click" /></td></tr>
  <tr><td>日期</td><td>注册会员</td><td>充值金额</td></tr>
  <asp:Repeater ID="Repeater1" runat="server"><ItemTemplate>
  <tr><td><%# Eval("countdate") %></td>
    <td><asp:LinkButton ID="lbreg" runat="server" OnCommand="reg_Click" CommandName='<%# Eval("did") %>'><%# Eval("countreg") %></asp:LinkButton></td>
    <td><asp:LinkButton ID="lbpay" runat="server" OnCommand="pay_Click" CommandName='<%# Eval("did") %>'><%# Eval("countpay") %></asp:LinkButton></td></tr>
  </ItemTemplate></asp:Repeater>
  <tr><td colspan="3"><asp:Label ID="lbsum" runat="server" /></td></tr>
</table>
</form>
</body>
</html>
