<%@ Page Language="C#" Inherits="Braletro.WebSite.Public.Member.Login" MasterPageFile="~/Member/Member.master" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
<form id="MemberLogin_MainForm" runat="server">
<h3>会员登录</h3>
<input type="hidden" name="Action" value="Login" />
<table>
<tr><td>登录名</td><td><input type="text" name="LoginName" value="<%= HttpUtility.HtmlAttributeEncode(LoginName) %>" /></td></tr>
<tr><td>密码</td><td><input type="password" name="Password" /></td></tr>
<% if (CheckCodeByMemberLogin) { %><tr><td>验证码</td><td><input type="text" name="ValidateCode" size="6" /> <img src="<%= AppUrl %>/GetValidateCode<%= ExtensionName %>" alt="验证码" /></td></tr><% } %>
<tr><td>保存登录</td><td><select name="CookieDays"><option value="0">不保存</option><option value="1">一天</option><option value="30">一个月</option><option value="365">一年</option></select></td></tr>
</table>
<input type="submit" value="登录" />
<a href="<%= AppUrl %>/Member/RegisterReadme<%= ExtensionName %>">注册</a> | <a href="<%= AppUrl %>/Member/GetPassword<%= ExtensionName %>">忘记密码</a>
</form>
</asp:Content>
