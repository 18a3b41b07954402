<%@ Page Language="C#" Inherits="Braletro.WebSite.Admin.Login" %>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title><%= MyTitle %></title></head>
<body>
<form id="MainForm" runat="server">
<h3>后台管理中心登录</h3>
<table>
<tr><td>登录名</td><td><asp:TextBox ID="tbLoginName" runat="server" /></td></tr>
<tr><td>密码</td><td><asp:TextBox ID="tbPassword" runat="server" TextMode="Password" /></td></tr>
<tr><td>验证码</td><td><input type="text" name="ValidateCode" size="6" /> <img src="<%= AppUrl %>/GetValidateCode<%= ExtensionName %>" alt="验证码" /></td></tr>
</table>
<asp:Button ID="btLogin" runat="server" Text="登录" OnClick="btLogin_Click" />
</form>
</body>
</html>
