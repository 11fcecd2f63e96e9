<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="GGList.aspx.cs" Inherits="QCHAT2010v4_Admin.GGLIST" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
<title>系统公告</title>
</head>
<body>
<form id="Form1" runat="server">
<table>
  <tr><th>系统公告</th></tr>
  <tr><td>新公告：<asp:TextBox ID="txtgg" runat="server" Columns="60" /> <asp:Button ID="btnAdd" runat="server" Text="添加" OnClick="btnAdd_Click" /></td></tr>
</table>
<asp:GridView ID="Gvlist" runat="server" AutoGenerateColumns="false" DataKeyNames="bid" EmptyDataText="暂无公告"
  OnRowEditing="Gvlist_RowEditing" OnRowUpdating="Gvlist_RowUpdating" OnRowCancelingEdit="Gvlist_RowCancelingEdit"
  OnRowDeleting="Gvlist_RowDeleting" OnRowDataBound="Gvlist_RowDataBound">
  <Columns>
    <asp:BoundField DataField="bid" HeaderText="编号" ReadOnly="true" />
    <asp:TemplateField HeaderText="公告内容">
      <ItemTemplate><%# Eval("btitle") %></ItemTemplate>
      <EditItemTemplate><asp:TextBox ID="txtgg" runat="server" Columns="60" Text='<%# Eval("btitle") %>' /></EditItemTemplate>
    </asp:TemplateField>
    <asp:BoundField DataField="btime" HeaderText="发布时间" ReadOnly="true" DataFormatString="{0:yyyy-MM-dd HH:mm}" />
    <asp:CommandField HeaderText="操作" ShowEditButton="true" ShowDeleteButton="true" EditText="编辑" UpdateText="更新" CancelText="取消" DeleteText="删除" />
  </Columns>
</asp:GridView>
</form>
</body>
</html>
