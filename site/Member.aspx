<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="QCHATVADM_Member.cs" Inherits="QCHAT2010v4_Admin.QCHATVADM_Member" %>
<%@ Register TagPrefix="cc1" Namespace="MyPaperControls" Assembly="QCHAT2010v4_Admin" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
<title>会员查询</title>
</head>
<body>
<form id="Form1" runat="server">
<p><a href="Member.aspx">全部</a> | <a href="Member.aspx?group=1">普通用户</a> | <a href="Member.aspx?group=2">试看用户</a> | <a href="Member.aspx?group=3">VIP</a> |
<a href="Member.aspx?group=4">富豪</a> | <a href="Member.aspx?group=5">超级富豪</a> | <a href="Member.aspx?group=6">主播</a> | <a href="Member.aspx?group=8">管理员</a></p>
<p>
  <asp:DropDownList ID="dpfl" runat="server">
    <asp:ListItem Value="1" Text="按帐号/昵称" />
    <asp:ListItem Value="2" Text="按KB" />
  </asp:DropDownList>
  帐号或昵称：<asp:TextBox ID="txtname" runat="server" />
  KB：<asp:DropDownList ID="dp1" runat="server">
    <asp:ListItem Value="&gt;" Text="大于" />
    <asp:ListItem Value="=" Text="等于" />
    <asp:ListItem Value="&lt;" Text="小于" />
  </asp:DropDownList>
  <asp:TextBox ID="txtkb" runat="server" />
  <asp:Button ID="btnso" runat="server" Text="查询" OnClick="btnso_Click" />
</p>
<asp:Repeater ID="Repeater1" runat="server">
  <HeaderTemplate><table border="1" cellpadding="3">
  <tr><th>帐号</th><th>昵称</th><th>分站</th><th>KB</th><th>等级</th><th>VIP到期</th><th>注册时间</th><th>最后登陆</th><th>登陆IP</th><th>在线时长</th><th>状态</th><th>操作</th></tr></HeaderTemplate>
  <ItemTemplate><tr>
    <td><%# Eval("userid") %></td><td><%# Eval("thename") %></td><td><%# Eval("fz") %></td><td><%# Eval("Point") %></td>
    <td><%# Eval("Qname") %></td><td><%# Eval("payover", "{0:yyyy-MM-dd HH:mm}") %></td><td><%# Eval("Regdate", "{0:yyyy-MM-dd HH:mm}") %></td><td><%# Eval("lastdt", "{0:yyyy-MM-dd HH:mm}") %></td>
    <td><%# Eval("theip") %></td><td><%# Eval("loginLength") %></td><td><%# Eval("isstop").ToString() == "0" ? "正常" : "已封号" %></td>
    <td><asp:LinkButton ID="lbStop" runat="server" OnCommand="stop_Click" CommandName='<%# Eval("userid") %>' Text='<%# Eval("isstop").ToString() == "0" ? "封号" : "解封" %>' />
      <asp:LinkButton ID="lbDel" runat="server" OnCommand="del_Click" CommandName='<%# Eval("userid") %>' Text="删除" />
      <asp:LinkButton ID="lbEdit" runat="server" OnCommand="edit_Click" CommandName='<%# Eval("userid") %>' Text="修改" />
      <%# Eval("Qname").ToString().Contains("主播") ? "<a href=\"MmOnline.aspx?userid=" + Eval("userid") + "\">在线时间</a>" : "" %></td>
  </tr></ItemTemplate>
  <FooterTemplate></table></FooterTemplate>
</asp:Repeater>
<cc1:MyPaper ID="MyPaper1" runat="server" PageSize="20" />
</form>
</body>
</html>
