<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="QCHATVADM_reurl.aspx.cs" Inherits="QCHAT2010v4_Admin.QCHATVADM_reurl" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
<title>操作提示</title>
</head>
<body>
<p><asp:Label ID="lbmessage" runat="server" /></p>
<asp:Literal ID="ltgo" runat="server" />
</body>
</html>
