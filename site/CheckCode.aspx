<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="QCHATVADM_CheckCode.aspx.cs" Inherits="QCHAT2010v4_Admin.QCHATVADM_CheckCode" %>
