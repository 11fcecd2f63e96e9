<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="QCHATVADM_System_girlKB.aspx.cs" Inherits="QCHAT2010v4_Admin.QCHATVADM_System_girlKB" %>
<%@ Register TagPrefix="cc1" Namespace="MyPaperControls" Assembly="QCHAT2010v4_Admin" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
<title>系统兑点</title>
</head>
<body>
<form id="Form1" runat="server">
<asp:Repeater ID="Repeater1" runat="server">
  <HeaderTemplate><table border="1" cellpadding="3">
  <tr><th>主播帐号</th><th>KB</th><th>兑点比例</th><th>可兑金额(元)</th><th>操作</th></tr></HeaderTemplate>
  <ItemTemplate><tr>
    <td><%# Eval("userid") %></td><td><%# Eval("Point") %></td><td><%# Eval("duidot") %></td><td><%# Eval("duirmb") %></td>
    <td><asp:LinkButton ID="lbdd" runat="server" OnCommand="dd_Click" CommandName='<%# Eval("userid") %>' Text="兑点" /></td>
  </tr></ItemTemplate>
  <FooterTemplate></table></FooterTemplate>
</asp:Repeater>
<cc1:MyPaper ID="MyPaper1" runat="server" PageSize="20" />
</form>
</body>
</html>
