<%@ Control Language="C#" Inherits="Braletro.WebSite.Blogger.Module.News" %>
<div><h4><%= Title %></h4><%= HeaderTemplate %>
<%= MyPage.MyBlogData.News %>
<%= FooterTemplate %></div>
