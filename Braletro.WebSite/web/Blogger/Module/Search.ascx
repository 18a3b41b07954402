<%@ Control Language="C#" Inherits="Braletro.WebSite.Blogger.Module.Search" %>
<div><h4><%= Title %></h4><%= HeaderTemplate %>
<form action="<%= MyPage.MyBloggerUrl %>/ArticleList<%= MyPage.ExtensionName %>" method="get"><input type="text" name="Keyword" /> <input type="submit" value="搜索" /></form>
<%= FooterTemplate %></div>
