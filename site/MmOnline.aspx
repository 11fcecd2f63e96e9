<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="MmOnline.aspx.cs" Inherits="QCHAT2010v4_Admin.MmOnline" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
<title>主播在线时间</title>
</head>
<body>
<form id="Form1" runat="server">
<p>主播 <asp:Label ID="lbacc" runat="server" /> 最近7天在线时间 <a href="Member.aspx?group=6">返回主播列表</a></p>
<div id="list" runat="server"></div>
</form>
</body>
</html>
