<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="QCHATVADM_indexLeft.aspx.cs" Inherits="QCHAT2010v4_Admin.QCHATVADM_indexLeft" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
<title>菜单</title>
<script type="text/javascript">
function showHide(id) { var o = document.getElementById(id); o.style.display = o.style.display == "none" ? "block" : "none"; }
</script>
</head>
<body>
<form id="Form1" runat="server">
<div id="menulist" runat="server"></div>
</form>
</body>
</html>
