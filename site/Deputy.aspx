<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="QCHATVADM_Deputy.cs" Inherits="QCHAT2010v4_Admin.QCHATVADM_Deputy" %>
<%@ Register TagPrefix="cc1" Namespace="MyPaperControls" Assembly="QCHAT2010v4_Admin" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
<title>联盟帐号管理</title>
</head>
<body>
<form id="Form1" runat="server">
<table>
  <tr><th colspan="14">联盟帐号管理　经理人：<asp:DropDownList ID="dplist" runat="server" AutoPostBack="true" OnSelectedIndexChanged="dplist_SelectedIndexChanged" />
    　帐号：<asp:TextBox ID="txtaccount" runat="server" /> <asp:Button ID="btnso" runat="server" Text="搜索" OnClick="btnso_Click" /></th></tr>
  <tr><td>编号</td><td>帐号</td><td>分站</td><td>注册会员</td><td>余额</td><td>佣金</td><td>已结算</td><td>未结算</td><td>分成</td><td>下线</td><td>最后登陆</td><td>状态</td><td>经理人</td><td>操作</td></tr>
  <asp:Repeater ID="Repeater1" runat="server"><ItemTemplate>
  <tr><td><%# Eval("uid") %></td><td><%# Eval("unionid") %></td><td><%# Eval("fz") %></td><td><%# Eval("countreg") %></td><td><%# Eval("count1pay") %></td><td><%# Eval("count2pay") %></td>
    <td><%# Eval("count3pay") %></td><td><%# Eval("count4pay") %></td><td><%# Eval("unioncps") %></td>
    <td><asp:LinkButton ID="lbxx" runat="server" OnCommand="xiaxan_Click" CommandName='<%# Eval("uid") %>'><%# Eval("unionxx") %></asp:LinkButton></td>
    <td><%# Eval("unionlogin") %></td><td><%# Eval("unionisstop").ToString() == "1" ? "限制登陆" : "正常" %></td><td><%# Eval("unionManager") %></td>
    <td><asp:LinkButton ID="lbtj" runat="server" OnCommand="union_Click" CommandName='<%# Eval("uid") %>'>统计</asp:LinkButton>
      <asp:LinkButton ID="lbedit" runat="server" OnCommand="stop_Click" CommandName='<%# Eval("uid") %>'>管理</asp:LinkButton></td></tr>
  </ItemTemplate></asp:Repeater>
  <tr><td colspan="14"><asp:Label ID="lbsum" runat="server" /></td></tr>
</table>
<cc1:MyPaper ID="MyPaper1" runat="server" PageSize="20" />
</form>
</body>
</html>
