<%@ Page Language="C#" Inherits="Braletro.WebSite.Public.Admin.Default" MasterPageFile="~/Admin/PublicAdmin.Master" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
<h3>公共框架管理首页</h3>
<p>管理员: <%= HttpUtility.HtmlEncode(AdminMember.LoginName) %></p>
<p>缓存级别: <%= CacheLevelText %></p>
<p>索引缓存级别: <%= IndexCacheLevelText %></p>
</asp:Content>
