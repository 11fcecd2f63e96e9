<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="QCHATVADM_Admin_dn.aspx.cs" Inherits="QCHAT2010v4_Admin.QCHATVADM_Admin_dn" %>
