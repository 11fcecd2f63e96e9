<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Support.aspx.cs" Inherits="QCHAT2010v4_Admin.QCHATVADM_Support" %>
<%@ Register TagPrefix="cc1" Namespace="MyPaperControls" Assembly="QCHAT2010v4_Admin" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
<title>技术支持</title>
</head>
<body>
<form id="Form1" runat="server">
<table>
  <tr><th>编号</th><th>分站</th><th>标题</th><th>类别</th><th>状态</th><th>时间</th><th>操作</th></tr>
  <asp:Repeater ID="Repeater1" runat="server">
    <ItemTemplate>
  <tr><td><%# Eval("eid") %></td><td><%# Eval("mid") %></td><td><%# Eval("etitle") %></td><td><%# Eval("etype") %></td><td><%# Eval("zt") %></td><td><%# Eval("etime", "{0:yyyy-MM-dd HH:mm}") %></td>
    <td><asp:LinkButton ID="lbShow" runat="server" Text="查看" OnCommand="messages_Click" CommandName='<%# Eval("eid") %>' /></td></tr>
    </ItemTemplate>
  </asp:Repeater>
</table>
<cc1:MyPaper ID="MyPaper1" runat="server" PageSize="20" />
</form>
</body>
</html>
