<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="QCHATVADM_HelpList.aspx.cs" Inherits="QCHAT2010v4_Admin.QCHATVADM_HelpList" %>
<%@ Register TagPrefix="cc1" Namespace="MyPaperControls" Assembly="QCHAT2010v4_Admin" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
<title>帮助说明</title>
</head>
<body>
<form id="Form1" runat="server">
<p><a href="HelpAdd.aspx">添加帮助说明</a></p>
<table>
  <tr><th>编号</th><th>标题</th><th>类别</th><th>时间</th><th>点击</th><th>操作</th></tr>
  <asp:Repeater ID="Repeater1" runat="server">
    <ItemTemplate>
  <tr><td><%# Eval("hid") %></td><td><%# Eval("htitle") %></td><td><%# Eval("htype") %></td><td><%# Eval("htime", "{0:yyyy-MM-dd HH:mm}") %></td><td><%# Eval("hits") %></td>
    <td><asp:LinkButton ID="lbEdit" runat="server" Text="修改" OnCommand="edit_Click" CommandName='<%# Eval("hid") %>' />
      <asp:LinkButton ID="lbDel" runat="server" Text="删除" OnCommand="del_Click" CommandName='<%# Eval("hid") %>' OnClientClick="return confirm('确定删除吗？');" /></td></tr>
    </ItemTemplate>
  </asp:Repeater>
</table>
<cc1:MyPaper ID="MyPaper1" runat="server" PageSize="20" />
</form>
</body>
</html>
