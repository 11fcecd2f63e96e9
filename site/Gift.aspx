<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="QCHATVADM_Gift.cs" Inherits="QCHAT2010v4_Admin.QCHATVADM_Gift" %>
<%@ Register TagPrefix="cc1" Namespace="MyPaperControls" Assembly="QCHAT2010v4_Admin" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
<title>礼物管理</title>
</head>
<body>
<form id="Form1" runat="server">
<p><a href="Gift_Add.aspx">添加礼物</a></p>
<table>
<asp:Repeater ID="Repeater1" runat="server">
  <HeaderTemplate><tr><th>编号</th><th>图片</th><th>名称</th><th>类型</th><th>点数</th><th>分类</th><th>操作</th></tr></HeaderTemplate>
  <ItemTemplate><tr>
    <td><%# Eval("goodsid") %></td><td><img src="礼物图片/<%# Eval("goodsPath") %>" alt="<%# Eval("goodsPath") %>" /></td><td><%# Eval("goodsName") %></td>
    <td><%# Eval("goodsType") %></td><td><%# Eval("goodsPoint") %></td><td><%# Eval("goodsClass").ToString() == "1" ? "豪华礼物" : "普通礼物" %></td>
    <td><asp:LinkButton ID="lbEdit" runat="server" OnCommand="edit_Click" CommandName='<%# Eval("goodsid") %>' Text="修改" />
      <asp:LinkButton ID="lbDel" runat="server" OnCommand="del_Click" CommandName='<%# Eval("goodsid") %>' Text="删除" /></td>
  </tr></ItemTemplate>
</asp:Repeater>
</table>
<cc1:MyPaper ID="MyPaper1" runat="server" PageSize="20" />
</form>
</body>
</html>
