<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="QCHATVADM_Recharge.cs" Inherits="QCHAT2010v4_Admin.QCHATVADM_Recharge" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
<title>在线充值</title>
</head>
<body>
<form id="Form1" runat="server">
<table>
  <tr><th colspan="2">在线充值</th></tr>
  <tr><td>帐号：</td><td><asp:TextBox ID="txtaccount" runat="server" TextMode="MultiLine" /> 多个帐号用英文逗号“,”分隔</td></tr>
  <tr><td>KB：</td><td><asp:TextBox ID="txtKB" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtKB" ErrorMessage="请填写KB" Display="Dynamic" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="txtKB" ValidationExpression="^\d+$" ErrorMessage="KB须为数字" Display="Dynamic" /></td></tr>
  <tr><td>金额(元)：</td><td><asp:TextBox ID="txtRMB" runat="server" Text="0" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtRMB" ErrorMessage="请填写金额" Display="Dynamic" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="txtRMB" ValidationExpression="^\d+$" ErrorMessage="金额须为数字" Display="Dynamic" />
    <asp:CheckBox ID="cb1" runat="server" Text="计入金额统计" /></td></tr>
  <tr><td colspan="2"><asp:Button ID="btnPay" runat="server" Text="充值" OnClick="btnPay_Click" /></td></tr>
</table>
<p><asp:Label ID="lbmessage" runat="server" /></p>
</form>
</body>
</html>
