<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="QCHATVADM_indexTop.aspx.cs" Inherits="QCHAT2010v4_Admin.QCHATVADM_indexTop" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
<title>后台管理</title>
</head>
<body>
<form id="Form1" runat="server">
<div>QCHAT 2010 后台管理 — 欢迎您，<asp:Label ID="lb1" runat="server" /><asp:Label ID="lb2" runat="server" />
 <span id="meunlist1" runat="server"></span></div>
<div id="meunlist2" runat="server"></div>
</form>
</body>
</html>
