<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="GirlManager.aspx.cs" Inherits="QCHAT2010v4_Admin.QCHATVADM_GirlManager" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
<title>主播经理人管理</title>
</head>
<body>
<form id="Form1" runat="server">
<p><a href="GirlManager_Add.aspx">添加主播经理人</a></p>
<table>
<asp:Repeater ID="Repeater1" runat="server">
  <HeaderTemplate><tr><th>编号</th><th>帐号</th><th>分站</th><th>注册时间</th><th>最后登陆</th><th>登陆次数</th><th>状态</th><th>操作</th></tr></HeaderTemplate>
  <ItemTemplate><tr>
    <td><%# Eval("gid") %></td><td><%# Eval("account") %></td><td><%# Eval("fz") %></td><td><%# Eval("regtime") %></td>
    <td><%# Eval("lasttime") %></td><td><%# Eval("logsum") %></td><td><%# Eval("isstop").ToString() == "0" ? "正常" : "限制登陆" %></td>
    <td><asp:LinkButton ID="lbStop" runat="server" OnCommand="stop_Click" CommandName='<%# Eval("gid") %>' Text='<%# Eval("isstop").ToString() == "0" ? "限制登陆" : "取消限制" %>' />
      <asp:LinkButton ID="lbDel" runat="server" OnCommand="del_Click" CommandName='<%# Eval("gid") %>' Text="删除" />
      <asp:LinkButton ID="lbEdit" runat="server" OnCommand="edit_Click" CommandName='<%# Eval("gid") %>' Text="修改" />
      <asp:LinkButton ID="lbGirl" runat="server" OnCommand="girl_Click" CommandName='<%# Eval("gid") %>' Text="名下主播" /></td>
  </tr></ItemTemplate>
</asp:Repeater>
</table>
</form>
</body>
</html>
