<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="QCHATVADM_Default.aspx.cs" Inherits="QCHAT2010v4_Admin.QCHATVADM_Default" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Frameset//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-frameset.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
<title>QCHAT 2010 后台管理</title>
</head>
<frameset rows="60,*" frameborder="0" border="0" framespacing="0">
  <frame src="<%=urltop %>" name="top" scrolling="no" noresize="noresize" />
  <frameset cols="180,*" frameborder="0" border="0" framespacing="0">
    <frame src="<%=urleft %>" name="left" scrolling="auto" noresize="noresize" />
    <frame src="<%=urright %>" name="main" scrolling="auto" />
  </frameset>
</frameset>
</html>
