<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="QCHATVADM_Deputy_Edit.aspx.cs" Inherits="QCHAT2010v4_Admin.QCHATVADM_Deputy_Edit" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
<title>联盟帐号管理</title>
</head>
<body>
<form id="Form1" runat="server">
<table>
  <tr><th colspan="2">联盟帐号资料　<a href="Deputy.aspx">返回列表</a></th></tr>
  <tr><td>编号</td><td><asp:Label ID="lbuid" runat="server" /></td></tr>
  <tr><td>帐号</td><td><asp:Label ID="lbAccount" runat="server" /></td></tr>
  <tr><td>上级联盟ID</td><td><asp:Label ID="lbunionid" runat="server" /></td></tr>
  <tr><td>QQ</td><td><asp:Label ID="lbqq" runat="server" /></td></tr>
  <tr><td>电话</td><td><asp:Label ID="lbtel" runat="server" /></td></tr>
  <tr><td>邮箱</td><td><asp:Label ID="lbmail" runat="server" /></td></tr>
  <tr><td>网站名称</td><td><asp:Label ID="lbwebname" runat="server" /></td></tr>
  <tr><td>网址</td><td><asp:Label ID="lburl" runat="server" /></td></tr>
  <tr><td>支付宝</td><td><asp:Label ID="lbapy" runat="server" /></td></tr>
  <tr><td>注册时间</td><td><asp:Label ID="lbregtime" runat="server" /></td></tr>
  <tr><td>最后登陆</td><td><asp:Label ID="lblasttime" runat="server" />　IP：<asp:Label ID="lbip" runat="server" />　登陆 <asp:Label ID="lbsum" runat="server" /></td></tr>
  <tr><td>状态</td><td><asp:DropDownList ID="dplist" runat="server"><asp:ListItem Value="0">正常</asp:ListItem><asp:ListItem Value="1">限制登陆</asp:ListItem></asp:DropDownList></td></tr>
  <tr><td>分成比例</td><td><asp:TextBox ID="txtcps" runat="server" />
    <asp:CustomValidator ID="CustomValidator1" runat="server" ControlToValidate="txtcps" ValidationGroup="cps" OnServerValidate="CustomValidator1_ServerValidate" Display="Dynamic" ErrorMessage="分成比例须为不大于0.6的数字" /></td></tr>
  <tr><td>经理人</td><td><asp:TextBox ID="txtjlr" runat="server" /></td></tr>
  <tr><td></td><td><asp:Button ID="btnYes" runat="server" Text="保存修改" ValidationGroup="cps" OnClick="btnYes_Click" />
    <asp:Button ID="btnDel" runat="server" Text="删除帐号" CausesValidation="false" OnClick="btnDel_Click" /></td></tr>
  <tr><td>新密码</td><td><asp:TextBox ID="txtpwd" runat="server" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="txtpwd" ValidationGroup="pwd" ValidationExpression="^\S{6,16}$" Display="Dynamic" ErrorMessage="密码须为6-16位字符" />
    <asp:Button ID="btnedit" runat="server" Text="修改密码" ValidationGroup="pwd" OnClick="btnedit_Click" /></td></tr>
  <tr><td>开户银行</td><td><asp:TextBox ID="txtbank" runat="server" /></td></tr>
  <tr><td>银行卡号</td><td><asp:TextBox ID="txtbankcard" runat="server" /></td></tr>
  <tr><td>开户姓名</td><td><asp:TextBox ID="txtbankname" runat="server" /></td></tr>
  <tr><td></td><td><asp:Button ID="btneditbank" runat="server" Text="保存银行信息" OnClick="btneditbank_Click" /></td></tr>
</table>
</form>
</body>
</html>
