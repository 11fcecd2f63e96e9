<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="QCHATVADM_DeputyXiaXian.aspx.cs" Inherits="QCHAT2010v4_Admin.QCHATVADM_DeputyXiaXian" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
<title>联盟下线</title>
</head>
<body>
<form id="Form1" runat="server">
<p>联盟下线　<a href="Deputy.aspx">返回列表</a></p>
<div id="xxlist" runat="server"></div>
</form>
</body>
</html>
