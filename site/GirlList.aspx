<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="QCHATVADM_GirlList.aspx.cs" Inherits="QCHAT2010v4_Admin.QCHATVADM_GirlList" %>
<%@ Register TagPrefix="cc1" Namespace="MyPaperControls" Assembly="QCHAT2010v4_Admin" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
<title>经理人名下主播</title>
</head>
<body>
<form id="Form1" runat="server">
<p><a href="GirlManager.aspx">返回经理人列表</a></p>
<table>
<asp:Repeater ID="Repeater1" runat="server">
  <HeaderTemplate><tr><th>帐号</th><th>昵称</th><th>点数</th><th>注册时间</th><th>最后登陆</th><th>登陆IP</th><th>状态</th><th>记录</th></tr></HeaderTemplate>
  <ItemTemplate><tr>
    <td><%# Eval("userid") %></td><td><%# Eval("thename") %></td><td><%# Eval("Point") %></td><td><%# Eval("Regdate") %></td>
    <td><%# Eval("lastdt") %></td><td><%# Eval("theip") %></td><td><%# Eval("isstop").ToString() == "0" ? "正常" : "限制登陆" %></td>
    <td><asp:LinkButton ID="lbDuidd" runat="server" OnCommand="duidd_Click" CommandName='<%# Eval("userid") %>' Text="兑点记录" />
      <asp:LinkButton ID="lbGift" runat="server" OnCommand="gift_Click" CommandName='<%# Eval("userid") %>' Text="礼物记录" /></td>
  </tr></ItemTemplate>
</asp:Repeater>
</table>
<cc1:MyPaper ID="MyPaper1" runat="server" PageSize="20" />
</form>
</body>
</html>
