<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="QCHATVADM_Gift_Query.aspx.cs" Inherits="QCHAT2010v4_Admin.QCHATVADM_Gift_Query" %>
<%@ Register TagPrefix="cc1" Namespace="MyPaperControls" Assembly="QCHAT2010v4_Admin" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
<title>礼物聊天记录查询</title>
</head>
<body>
<form id="Form1" runat="server">
<p>类型：<a href="Gift_Query.aspx?group=0">全部</a> <a href="Gift_Query.aspx?group=1">礼物</a> <a href="Gift_Query.aspx?group=2">私聊</a>
  <a href="Gift_Query.aspx?group=3">一对一视频</a> <a href="Gift_Query.aspx?group=4">其他消费</a></p>
<p>帐号：<asp:TextBox ID="txtAcc" runat="server" /> 日期：<asp:TextBox ID="txtBeginDate" runat="server" /> 至 <asp:TextBox ID="txtEndDate" runat="server" />
  <asp:Button ID="btnso" runat="server" Text="查询" OnClick="btnso_Click" /> （日期格式：2010-01-01）</p>
<table>
<asp:Repeater ID="Repeater1" runat="server">
  <HeaderTemplate><tr><th>编号</th><th>主播</th><th>会员</th><th>分站</th><th>类型</th><th>点数</th><th>时间</th><th>统计</th><th>操作</th></tr></HeaderTemplate>
  <ItemTemplate><tr>
    <td><%# Eval("chatid") %></td><td><%# Eval("forpoint") %></td><td><%# Eval("getpoint") %></td><td><%# Eval("fz") %></td><td><%# Eval("typeName") %></td>
    <td><%# Eval("presentPoint") %></td><td><%# Eval("operationDate") %></td><td><%# Eval("isstop").ToString() == "0" ? "记入" : "已排除" %></td>
    <td><asp:LinkButton ID="lbEdit" runat="server" OnCommand="edit_Click" CommandName='<%# Eval("chatid") %>' Text='<%# Eval("isstop").ToString() == "0" ? "排除统计" : "记入统计" %>' /></td>
  </tr></ItemTemplate>
</asp:Repeater>
</table>
<p><asp:Label ID="lbsum" runat="server" /></p>
<cc1:MyPaper ID="MyPaper1" runat="server" PageSize="20" />
</form>
</body>
</html>
