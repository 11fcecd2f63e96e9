<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="QCHATVADM_Billing_Edit.aspx.cs" Inherits="QCHAT2010v4_Admin.QCHATVADM_Billing_Edit" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
<title>联盟结算</title>
</head>
<body>
<form id="Form1" runat="server">
<table>
  <tr><th colspan="2">联盟结算（编号 <asp:Label ID="lbid" runat="server" />）</th></tr>
  <tr><td>联盟编号</td><td><asp:Label ID="lbuid" runat="server" /></td></tr>
  <tr><td>联盟帐号</td><td><asp:Label ID="lbAccount" runat="server" /></td></tr>
  <tr><td>推广佣金</td><td><asp:Label ID="lbpmoney" runat="server" /> 元（分成 <%= bp %>%）</td></tr>
  <tr><td>下线佣金</td><td><asp:Label ID="lbdmoney" runat="server" /> 元（下线提成 <%= bd %>%）</td></tr>
  <tr><td>申请时间</td><td><asp:Label ID="lbtime1" runat="server" /></td></tr>
  <tr><td>结算时间</td><td><asp:Label ID="lbtime2" runat="server" /></td></tr>
  <tr><td>开户银行</td><td><asp:Label ID="lbbank" runat="server" /></td></tr>
  <tr><td>银行卡号</td><td><asp:Label ID="lbbankcard" runat="server" /></td></tr>
  <tr><td>开户姓名</td><td><asp:Label ID="lbbankname" runat="server" /></td></tr>
  <tr><td>支付宝</td><td><asp:Label ID="lbapay" runat="server" /></td></tr>
  <tr><td>QQ</td><td><asp:Label ID="lbqq" runat="server" /></td></tr>
  <tr><td>电话</td><td><asp:Label ID="lbtel" runat="server" /></td></tr>
  <tr><td>状态</td><td><asp:DropDownList ID="dplist" runat="server"><asp:ListItem Value="0">未结算</asp:ListItem><asp:ListItem Value="1">已结算</asp:ListItem></asp:DropDownList></td></tr>
  <tr><td>备注</td><td><asp:TextBox ID="txtabout" runat="server" TextMode="MultiLine" Columns="50" Rows="4" /></td></tr>
  <tr><td></td><td><asp:Button ID="btnYes" runat="server" Text="确定结算" OnClick="btnYes_Click" /></td></tr>
</table>
</form>
</body>
</html>
