<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="QCHATVADM_Man_sys.aspx.cs" Inherits="QCHAT2010v4_Admin.QCHATVADM_Man_sys" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
<title>系统配置</title>
</head>
<body>
<form id="Form1" runat="server">
<table>
  <tr><th colspan="2">系统配置</th></tr>
  <tr><td>过滤词语</td><td><asp:TextBox ID="txtreplacesay" runat="server" TextMode="MultiLine" Columns="50" Rows="3" /> 用“|”分隔</td></tr>
  <tr><td>显示公告</td><td><asp:DropDownList ID="dpisgg" runat="server"><asp:ListItem Value="1">开启</asp:ListItem><asp:ListItem Value="0">关闭</asp:ListItem></asp:DropDownList>
    间隔 <asp:TextBox ID="txtggtime" runat="server" Width="40" /> 分钟</td></tr>
  <tr><td>记录日志</td><td><asp:DropDownList ID="dpislog" runat="server"><asp:ListItem Value="1">开启</asp:ListItem><asp:ListItem Value="0">关闭</asp:ListItem></asp:DropDownList></td></tr>
  <tr><td>视频延时</td><td><asp:TextBox ID="txtdelay" runat="server" Width="40" /> 秒
    <asp:CustomValidator ID="CustomValidator1" runat="server" ControlToValidate="txtdelay" ValidateEmptyText="true" OnServerValidate="CustomValidator1_ServerValidate" ValidationGroup="SYS" Display="Dynamic" ErrorMessage="延时只能为0或3至12秒" /></td></tr>
  <tr><td>自动备份</td><td><asp:DropDownList ID="dpbakopen" runat="server"><asp:ListItem Value="1">开启</asp:ListItem><asp:ListItem Value="0">关闭</asp:ListItem></asp:DropDownList>
    路径 <asp:TextBox ID="txtbakpath" runat="server" /> 每 <asp:TextBox ID="txtbaktime" runat="server" Width="40" /> 小时</td></tr>
  <tr><td>禁止IP</td><td><asp:TextBox ID="txtstopip" runat="server" TextMode="MultiLine" Columns="50" Rows="3" /></td></tr>
  <tr><td>第一支付商户号</td><td><asp:TextBox ID="txtonezfID" runat="server" /> 密钥 <asp:TextBox ID="txtonezfmd5" runat="server" /></td></tr>
  <tr><td></td><td><asp:Button ID="btnSYSEdit" runat="server" Text="保存系统配置" OnClick="btnSYSEdit_Click" ValidationGroup="SYS" /></td></tr>

  <tr><th colspan="2">主播配置</th></tr>
  <tr><td>提现最低点数</td><td><asp:TextBox ID="txtpointline" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator6" runat="server" ControlToValidate="txtpointline" ValidationGroup="ZB" Display="Dynamic" ErrorMessage="请填写提现最低点数" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator5" runat="server" ControlToValidate="txtpointline" ValidationExpression="^\d+$" ValidationGroup="ZB" Display="Dynamic" ErrorMessage="只能填写整数" /></td></tr>
  <tr><td>主播分成比例</td><td><asp:TextBox ID="txtgirlbl" runat="server" Width="40" /> %
    <asp:RequiredFieldValidator ID="RequiredFieldValidator7" runat="server" ControlToValidate="txtgirlbl" ValidationGroup="ZB" Display="Dynamic" ErrorMessage="请填写分成比例" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator6" runat="server" ControlToValidate="txtgirlbl" ValidationExpression="^\d+$" ValidationGroup="ZB" Display="Dynamic" ErrorMessage="只能填写整数" /></td></tr>
  <tr><td>踢人</td><td><asp:DropDownList ID="dpkicking" runat="server"><asp:ListItem Value="1">开启</asp:ListItem><asp:ListItem Value="0">关闭</asp:ListItem></asp:DropDownList>
    提示 <asp:TextBox ID="txtkickmsg" runat="server" Columns="40" /></td></tr>
  <tr><td>邀请</td><td><asp:DropDownList ID="dpinvite" runat="server"><asp:ListItem Value="1">开启</asp:ListItem><asp:ListItem Value="0">关闭</asp:ListItem></asp:DropDownList>
    内容 <asp:TextBox ID="txtinvitecontent" runat="server" Columns="40" /></td></tr>
  <tr><td></td><td><asp:Button ID="btnZBEdit" runat="server" Text="保存主播配置" OnClick="btnZBEdit_Click" ValidationGroup="ZB" /></td></tr>

  <tr><th colspan="2">会员配置</th></tr>
  <tr><td>VIP0价格</td><td><asp:TextBox ID="txtvip0" runat="server" Width="60" /> 元
    <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtvip0" ValidationGroup="M" Display="Dynamic" ErrorMessage="请填写价格" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator3" runat="server" ControlToValidate="txtvip0" ValidationExpression="^\d+(\.\d+)?$" ValidationGroup="M" Display="Dynamic" ErrorMessage="只能填写数字" /></td></tr>
  <tr><td>试看时间</td><td><asp:TextBox ID="txtsk" runat="server" Width="40" /> 秒
    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtsk" ValidationGroup="M" Display="Dynamic" ErrorMessage="请填写试看时间" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="txtsk" ValidationExpression="^\d+$" ValidationGroup="M" Display="Dynamic" ErrorMessage="只能填写整数" /></td></tr>
  <tr><td>注册送VIP0</td><td><asp:DropDownList ID="dpsong" runat="server"><asp:ListItem Value="1">是</asp:ListItem><asp:ListItem Value="0">否</asp:ListItem></asp:DropDownList></td></tr>
  <tr><td>免费女主播</td><td><asp:DropDownList ID="dpfreeman" runat="server"><asp:ListItem Value="1">开启</asp:ListItem><asp:ListItem Value="0">关闭</asp:ListItem></asp:DropDownList>
    免费次数 <asp:TextBox ID="txtfreetims" runat="server" Width="40" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator13" runat="server" ControlToValidate="txtfreetims" ValidationGroup="M" Display="Dynamic" ErrorMessage="请填写免费次数" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator17" runat="server" ControlToValidate="txtfreetims" ValidationExpression="^\d+$" ValidationGroup="M" Display="Dynamic" ErrorMessage="只能填写整数" /></td></tr>
  <tr><td>普通会员看视频</td><td><asp:DropDownList ID="dpsmanvod" runat="server"><asp:ListItem Value="1">开启</asp:ListItem><asp:ListItem Value="0">关闭</asp:ListItem></asp:DropDownList>
    免费K币 <asp:TextBox ID="txtmfkb" runat="server" Width="40" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator13" runat="server" ControlToValidate="txtmfkb" ValidationExpression="^\d+$" ValidationGroup="M" Display="Dynamic" ErrorMessage="只能填写整数" /></td></tr>
  <tr><td>VIP1价格</td><td><asp:TextBox ID="txtvip1" runat="server" Width="60" /> 元
    <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="txtvip1" ValidationGroup="M" Display="Dynamic" ErrorMessage="请填写价格" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator7" runat="server" ControlToValidate="txtvip1" ValidationExpression="^\d+(\.\d+)?$" ValidationGroup="M" Display="Dynamic" ErrorMessage="只能填写数字" />
    天数 <asp:TextBox ID="txtvip1days" runat="server" Width="40" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator10" runat="server" ControlToValidate="txtvip1days" ValidationGroup="M" Display="Dynamic" ErrorMessage="请填写天数" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator10" runat="server" ControlToValidate="txtvip1days" ValidationExpression="^\d+$" ValidationGroup="M" Display="Dynamic" ErrorMessage="只能填写整数" /></td></tr>
  <tr><td>VIP2价格</td><td><asp:TextBox ID="txtvip2" runat="server" Width="60" /> 元
    <asp:RequiredFieldValidator ID="RequiredFieldValidator8" runat="server" ControlToValidate="txtvip2" ValidationGroup="M" Display="Dynamic" ErrorMessage="请填写价格" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator8" runat="server" ControlToValidate="txtvip2" ValidationExpression="^\d+(\.\d+)?$" ValidationGroup="M" Display="Dynamic" ErrorMessage="只能填写数字" />
    天数 <asp:TextBox ID="txtvip2days" runat="server" Width="40" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator11" runat="server" ControlToValidate="txtvip2days" ValidationGroup="M" Display="Dynamic" ErrorMessage="请填写天数" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator11" runat="server" ControlToValidate="txtvip2days" ValidationExpression="^\d+$" ValidationGroup="M" Display="Dynamic" ErrorMessage="只能填写整数" /></td></tr>
  <tr><td>VIP3价格</td><td><asp:TextBox ID="txtvip3" runat="server" Width="60" /> 元
    <asp:RequiredFieldValidator ID="RequiredFieldValidator9" runat="server" ControlToValidate="txtvip3" ValidationGroup="M" Display="Dynamic" ErrorMessage="请填写价格" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator9" runat="server" ControlToValidate="txtvip3" ValidationExpression="^\d+(\.\d+)?$" ValidationGroup="M" Display="Dynamic" ErrorMessage="只能填写数字" />
    天数 <asp:TextBox ID="txtvip3days" runat="server" Width="40" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator12" runat="server" ControlToValidate="txtvip3days" ValidationGroup="M" Display="Dynamic" ErrorMessage="请填写天数" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator12" runat="server" ControlToValidate="txtvip3days" ValidationExpression="^\d+$" ValidationGroup="M" Display="Dynamic" ErrorMessage="只能填写整数" /></td></tr>
  <tr><td>VIP2免费亏损</td><td><asp:TextBox ID="txtvip2freekui" runat="server" Width="40" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator14" runat="server" ControlToValidate="txtvip2freekui" ValidationGroup="M" Display="Dynamic" ErrorMessage="请填写" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator18" runat="server" ControlToValidate="txtvip2freekui" ValidationExpression="^\d+$" ValidationGroup="M" Display="Dynamic" ErrorMessage="只能填写整数" />
    VIP3免费亏损 <asp:TextBox ID="txtvip3freekui" runat="server" Width="40" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator15" runat="server" ControlToValidate="txtvip3freekui" ValidationGroup="M" Display="Dynamic" ErrorMessage="请填写" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator19" runat="server" ControlToValidate="txtvip3freekui" ValidationExpression="^\d+$" ValidationGroup="M" Display="Dynamic" ErrorMessage="只能填写整数" /></td></tr>
  <tr><td>欠费K币上限</td><td><asp:TextBox ID="txtqiankb" runat="server" Width="60" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator16" runat="server" ControlToValidate="txtqiankb" ValidationGroup="M" Display="Dynamic" ErrorMessage="请填写" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator20" runat="server" ControlToValidate="txtqiankb" ValidationExpression="^\d+$" ValidationGroup="M" Display="Dynamic" ErrorMessage="只能填写整数" /></td></tr>
  <tr><td></td><td><asp:Button ID="btnMemberEdit" runat="server" Text="保存会员配置" OnClick="btnMemberEdit_Click" ValidationGroup="M" /></td></tr>

  <tr><th colspan="2">联盟配置</th></tr>
  <tr><td>联盟分成比例</td><td><asp:TextBox ID="txtuniondp" runat="server" Width="60" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="txtuniondp" ValidationGroup="U" Display="Dynamic" ErrorMessage="请填写分成比例" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator4" runat="server" ControlToValidate="txtuniondp" ValidationExpression="^\d+(\.\d+)?$" ValidationGroup="U" Display="Dynamic" ErrorMessage="只能填写数字，如0.3" /></td></tr>
  <tr><td>下线提成比例</td><td><asp:TextBox ID="txtuniondd" runat="server" Width="60" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator5" runat="server" ControlToValidate="txtuniondd" ValidationGroup="U" Display="Dynamic" ErrorMessage="请填写提成比例" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="txtuniondd" ValidationExpression="^\d+(\.\d+)?$" ValidationGroup="U" Display="Dynamic" ErrorMessage="只能填写数字，如0.05" /></td></tr>
  <tr><td></td><td><asp:Button ID="btnUnionEdit" runat="server" Text="保存联盟配置" OnClick="btnUnionEdit_Click" ValidationGroup="U" /></td></tr>

  <tr><th colspan="2">私聊配置</th></tr>
  <tr><td>私聊时间</td><td><asp:TextBox ID="txtstime" runat="server" Width="40" /> 分钟</td></tr>
  <tr><td>允许续聊</td><td><asp:DropDownList ID="dpscontinue" runat="server"><asp:ListItem Value="1">是</asp:ListItem><asp:ListItem Value="0">否</asp:ListItem></asp:DropDownList></td></tr>
  <tr><td>记录保存</td><td><asp:TextBox ID="txtsavetime" runat="server" Width="40" /> 天</td></tr>
  <tr><td>扣费间隔</td><td><asp:TextBox ID="txtktime" runat="server" Width="40" /> 分钟</td></tr>
  <tr><td></td><td><asp:Button ID="btnSLEdit" runat="server" Text="保存私聊配置" OnClick="btnSLEdit_Click" ValidationGroup="SL" /></td></tr>

  <tr><th colspan="2">监控配置</th></tr>
  <tr><td>允许停止视频</td><td><asp:DropDownList ID="dpisstop" runat="server"><asp:ListItem Value="1">是</asp:ListItem><asp:ListItem Value="0">否</asp:ListItem></asp:DropDownList></td></tr>
  <tr><td>允许禁言</td><td><asp:DropDownList ID="dpissay" runat="server"><asp:ListItem Value="1">是</asp:ListItem><asp:ListItem Value="0">否</asp:ListItem></asp:DropDownList>
    禁言 <asp:TextBox ID="txtnsaytime" runat="server" Width="40" /> 分钟</td></tr>
  <tr><td></td><td><asp:Button ID="btnJKEdit" runat="server" Text="保存监控配置" OnClick="btnJKEdit_Click" ValidationGroup="JK" /></td></tr>

  <tr><th colspan="2">视频配置</th></tr>
  <tr><td>帧率</td><td><asp:TextBox ID="txtftp" runat="server" Width="40" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator16" runat="server" ControlToValidate="txtftp" ValidationExpression="^\d+$" ValidationGroup="VOD" Display="Dynamic" ErrorMessage="只能填写整数" /></td></tr>
  <tr><td>画质</td><td><asp:TextBox ID="txtquality" runat="server" Width="40" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator15" runat="server" ControlToValidate="txtquality" ValidationExpression="^\d+$" ValidationGroup="VOD" Display="Dynamic" ErrorMessage="只能填写整数" /></td></tr>
  <tr><td>带宽</td><td><asp:TextBox ID="txtbandwidth" runat="server" Width="40" /> K
    <asp:RegularExpressionValidator ID="RegularExpressionValidator14" runat="server" ControlToValidate="txtbandwidth" ValidationExpression="^\d+$" ValidationGroup="VOD" Display="Dynamic" ErrorMessage="只能填写整数" /></td></tr>
  <tr><td></td><td><asp:Button ID="btnVODEdit" runat="server" Text="保存视频配置" OnClick="btnVODEdit_Click" ValidationGroup="VOD" /></td></tr>
</table>
</form>
</body>
</html>
