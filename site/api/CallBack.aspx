<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CallBack.aspx.cs" Inherits="QCHAT2010v4_Admin.pay.CallBack" %>
