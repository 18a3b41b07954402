<%@ Control Language="C#" Inherits="Braletro.WebSite.Blogger.Module.Support" %>
<div><h4><%= Title %></h4><%= HeaderTemplate %>
<a href="<%= MyPage.AppUrl %>/Default<%= MyPage.ExtensionName %>">Powered by <%= MyPage.Config["SiteName"] %></a>
<%= FooterTemplate %></div>
