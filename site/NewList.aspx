<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="QCHATVADM_NewList.cs" Inherits="QCHAT2010v4_Admin.QCHATVADM_NewList" %>
<%@ Register TagPrefix="cc1" Namespace="MyPaperControls" Assembly="QCHAT2010v4_Admin" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
<title>联盟新闻公告</title>
</head>
<body>
<form id="Form1" runat="server">
<table>
  <tr><th>编号</th><th>标题</th><th>分站</th><th>时间</th><th>点击</th><th>操作</th></tr>
  <asp:Repeater ID="Repeater1" runat="server">
    <ItemTemplate>
  <tr><td><%# Eval("qid") %></td><td><%# Eval("qtitle") %></td><td><%# Eval("fz") %></td><td><%# Eval("qtime", "{0:yyyy-MM-dd HH:mm}") %></td><td><%# Eval("qhit") %></td>
    <td><asp:LinkButton ID="lbEdit" runat="server" Text="修改" OnCommand="edit_Click" CommandName='<%# Eval("qid") %>' />
      <asp:LinkButton ID="lbDel" runat="server" Text="删除" OnCommand="del_Click" CommandName='<%# Eval("qid") %>' OnClientClick="return confirm('确定删除吗？');" /></td></tr>
    </ItemTemplate>
  </asp:Repeater>
</table>
<cc1:MyPaper ID="MyPaper1" runat="server" PageSize="20" />
</form>
</body>
</html>
