<%@ Control Language="C#" Inherits="Braletro.WebSite.Blogger.Module.Statistics" %>
<div><h4><%= Title %></h4><%= HeaderTemplate %>
访问: <%= MyPage.MyBlogData.ViewCount %><br />
日志: <%= MyPage.MyBlogData.PostCount %><br />
评论: <%= MyPage.MyBlogData.CommentCount %><br />
引用: <%= MyPage.MyBlogData.TrackbackCount %>
<%= FooterTemplate %></div>
