<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="QCHATVADM_Manager.aspx.cs" Inherits="QCHAT2010v4_Admin.QCHATVADM_Manager" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
<title>推广经理管理</title>
</head>
<body>
<form id="Form1" runat="server">
<table>
  <tr><th colspan="7">推广经理管理　<a href="Manager_Add.aspx">添加推广经理</a></th></tr>
  <tr><td>帐号</td><td>分站</td><td>注册时间</td><td>最后登陆</td><td>登陆次数</td><td>状态</td><td>操作</td></tr>
  <asp:Repeater ID="Repeater1" runat="server"><ItemTemplate>
  <tr><td><%# Eval("account") %></td><td><%# Eval("fz") %></td><td><%# Eval("regtime") %></td><td><%# Eval("lasttime") %></td><td><%# Eval("logsum") %></td>
    <td><%# Eval("isstop").ToString() == "1" ? "限制登陆" : "正常" %></td>
    <td><asp:LinkButton ID="lbstop" runat="server" OnCommand="stop_Click" CommandName='<%# Eval("account") %>'><%# Eval("isstop").ToString() == "1" ? "取消限制" : "限制登陆" %></asp:LinkButton>
      <asp:LinkButton ID="lbdel" runat="server" OnCommand="del_Click" CommandName='<%# Eval("account") %>'>删除</asp:LinkButton>
      <asp:LinkButton ID="lbedit" runat="server" OnCommand="edit_Click" CommandName='<%# Eval("account") %>'>修改</asp:LinkButton>
      <asp:LinkButton ID="lbpay" runat="server" OnCommand="pay_Click" CommandName='<%# Eval("account") %>'>结算记录</asp:LinkButton>
      <asp:LinkButton ID="lbunion" runat="server" OnCommand="union_Click" CommandName='<%# Eval("account") %>'>下属联盟</asp:LinkButton></td></tr>
  </ItemTemplate></asp:Repeater>
</table>
</form>
</body>
</html>
