<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Search.aspx.cs" Inherits="QCHAT2010v4_Admin.QCHATVADM_Search" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
<title>订单查询</title>
</head>
<body>
<form id="Form1" runat="server">
<table>
  <tr><th colspan="2">订单查询 <a href="Order.aspx">已支付订单</a> <a href="Order_3.aspx">失败订单</a></th></tr>
  <tr><td>订单号</td><td><asp:TextBox ID="txtorder" runat="server" />（填写订单号时只按订单号查询）</td></tr>
  <tr><td>会员帐号</td><td><asp:TextBox ID="txtAcc" runat="server" /></td></tr>
  <tr><td>日期</td><td><asp:TextBox ID="txtBeginDate" runat="server" /> 至 <asp:TextBox ID="txtEndDate" runat="server" />（格式 2010-01-01）</td></tr>
  <tr><td>充值通道</td><td><asp:DropDownList ID="dpfl" runat="server">
    <asp:ListItem Value="0">全部通道</asp:ListItem>
    <asp:ListItem Value="1">网银充值</asp:ListItem>
    <asp:ListItem Value="2">手机充值</asp:ListItem>
  </asp:DropDownList></td></tr>
  <tr><td>主播帐号</td><td><asp:TextBox ID="txtgirl" runat="server" /></td></tr>
  <tr><td>充值金额</td><td><asp:DropDownList ID="dpwhere" runat="server">
    <asp:ListItem Value="0">等于</asp:ListItem>
    <asp:ListItem Value="1">大于</asp:ListItem>
    <asp:ListItem Value="-1">小于</asp:ListItem>
  </asp:DropDownList> <asp:TextBox ID="txtrmb" runat="server" Text="0" /> 元（0 为不限）</td></tr>
  <tr><td colspan="2"><asp:Button ID="btnyes" runat="server" Text="查询订单" OnClick="btnyes_Click" />
    <asp:Button ID="Button1" runat="server" Text="聊天未充值会员" OnClick="Button1_Click" /></td></tr>
</table>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" EmptyDataText="没有聊天未充值的会员">
  <Columns>
    <asp:HyperLinkField HeaderText="帐号" DataTextField="manid" DataNavigateUrlFields="manid" DataNavigateUrlFormatString="Member_Edit.aspx?userid={0}" />
    <asp:BoundField HeaderText="昵称" DataField="nickname" />
    <asp:BoundField HeaderText="邮箱" DataField="email" />
    <asp:BoundField HeaderText="等级" DataField="Qlevle" />
    <asp:BoundField HeaderText="状态" DataField="status" />
    <asp:BoundField HeaderText="停用" DataField="isstop" />
    <asp:BoundField HeaderText="分站" DataField="hostid" />
    <asp:BoundField HeaderText="最后登陆" DataField="lastlogindate" DataFormatString="{0:yyyy-MM-dd HH:mm:ss}" />
    <asp:BoundField HeaderText="登陆IP" DataField="loginip" />
  </Columns>
</asp:GridView>
</form>
</body>
</html>
