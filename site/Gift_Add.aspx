<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Gift_Add.aspx.cs" Inherits="QCHAT2010v4_Admin.QCHATVADM_Gift_Add" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
<title>添加礼物</title>
</head>
<body>
<form id="Form1" runat="server" enctype="multipart/form-data">
<table>
  <tr><th colspan="2">添加礼物</th></tr>
  <tr><td>礼物名称：</td><td><asp:TextBox ID="txttitle" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="txttitle" ErrorMessage="请输入礼物名称" Display="Dynamic" /></td></tr>
  <tr><td>礼物类型：</td><td><asp:TextBox ID="txttp" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator5" runat="server" ControlToValidate="txttp" ErrorMessage="请输入礼物类型" Display="Dynamic" /></td></tr>
  <tr><td>所需点数：</td><td><asp:TextBox ID="txtport" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtport" ErrorMessage="请输入点数" Display="Dynamic" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="txtport" ValidationExpression="^\d+$" ErrorMessage="点数只能是数字" Display="Dynamic" /></td></tr>
  <tr><td>图片名称：</td><td><asp:TextBox ID="txtpic" runat="server" /> 或上传：<asp:FileUpload ID="FileUpload1" runat="server" />
    <asp:CustomValidator ID="CustomValidator1" runat="server" OnServerValidate="CustomValidator1_ServerValidate" ErrorMessage="图片只能是jpg或gif文件，且不能大于20024字节" Display="Dynamic" /></td></tr>
  <tr><td>礼物分类：</td><td><asp:DropDownList ID="dpclass" runat="server"><asp:ListItem Value="0">普通礼物</asp:ListItem><asp:ListItem Value="1">豪华礼物</asp:ListItem></asp:DropDownList></td></tr>
  <tr><td>排序：</td><td><asp:TextBox ID="txtpx" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtpx" ErrorMessage="请输入排序" Display="Dynamic" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="txtpx" ValidationExpression="^\d+$" ErrorMessage="排序只能是数字" Display="Dynamic" /></td></tr>
  <tr><td colspan="2"><asp:Button ID="btnAdd" runat="server" Text="添加" OnClick="btnAdd_Click" /> <a href="Gift.aspx">礼物列表</a></td></tr>
</table>
</form>
</body>
</html>
