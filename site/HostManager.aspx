<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="HostManager.aspx.cs" Inherits="QCHAT2010v4_Admin.HostManager" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
<title>分站管理员</title>
</head>
<body>
<form id="Form1" runat="server">
<table>
  <tr><th>编号</th><th>帐号</th><th>所属分站</th><th>操作</th></tr>
  <asp:Repeater ID="Repeater1" runat="server">
    <ItemTemplate>
  <tr><td><%# Eval("aid") %></td><td><%# Eval("account") %></td><td><%# Eval("hostTitel") %></td>
    <td><asp:LinkButton ID="lbEdit" runat="server" Text="修改" OnCommand="edit_Click" CommandName='<%# Eval("aid") %>' />
      <asp:LinkButton ID="lbDel" runat="server" Text="删除" OnCommand="del_Click" CommandName='<%# Eval("aid") %>' OnClientClick="return confirm('确定删除吗？');" /></td></tr>
    </ItemTemplate>
  </asp:Repeater>
</table>
</form>
</body>
</html>
