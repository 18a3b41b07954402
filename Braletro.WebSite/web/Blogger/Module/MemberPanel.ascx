<%@ Control Language="C#" Inherits="Braletro.WebSite.Blogger.Module.MemberPanel" %>
<div><h4><%= Title %></h4><%= HeaderTemplate %>
<asp:Panel ID="plGuest" runat="server">
<form action="<%= MyPage.AppUrl %>/Member/Login<%= MyPage.ExtensionName %>?Redirect=<%= Server.UrlEncode(MyPage.CurrentUrl) %>" method="post">
<input type="hidden" name="Action" value="Login" /><input type="hidden" name="CookieDays" value="0" />
登录名 <input type="text" name="LoginName" size="12" /><br />
密码 <input type="password" name="Password" size="12" /><br />
<% if (string.Equals(MyPage.Config["CheckCodeByMemberLogin"], "True", StringComparison.OrdinalIgnoreCase)) { %>验证码 <input type="text" name="ValidateCode" size="6" /> <img src="<%= MyPage.AppUrl %>/GetValidateCode<%= MyPage.ExtensionName %>" alt="" /><br /><% } %>
<input type="submit" value="登录" /> <a href="<%= MyPage.AppUrl %>/Member/RegisterReadme<%= MyPage.ExtensionName %>">注册</a>
</form>
</asp:Panel>
<asp:Panel ID="plMember" runat="server">
<a href="<%= MyPage.AppUrl %>/Member/InfoEdit<%= MyPage.ExtensionName %>?MemberID=<%= MyPage.Member.ID %>">我的资料</a><br />
<% if (MyPage.IsBlogOwnerMember) { %><a href="<%= MyPage.MyBloggerUrl %>/Admin/Default<%= MyPage.ExtensionName %>">管理博客</a><br /><% } %>
<a href="<%= MyPage.AppUrl %>/Member/Logout<%= MyPage.ExtensionName %>">退出</a>
</asp:Panel>
<%= FooterTemplate %></div>
