<%@ Control Language="C#" Inherits="VALRETEC.WebSite.Blog.Blogger.Module.AlbumInfo" %>
<div><h4><%= Title %></h4><%= HeaderTemplate %>
<% if (AlbumData != null) { %>
<img src="<%= CoverPhoto %>" alt="封面" width="100" /><br />
<a href="<%= MyPage.MyBloggerUrl %>/Album/<%= AlbumData.ID %>/Default<%= MyPage.ExtensionName %>"><%= HttpUtility.HtmlEncode(AlbumData.Title) %></a> <%= ViewStatusIcon %><br />
<%= HttpUtility.HtmlEncode(AlbumData.Description) %><br />
频道: <%= HttpUtility.HtmlEncode(ChannelName) %><br />
相片: <%= PhotoNum %> | 浏览: <%= AlbumData.ViewCount %><br />
创建: <%= AlbumData.AddTime.ToString(MyPage.DateFormat) %><br />
<a href="<%= MyPage.MyBloggerUrl %>/Album/AlbumView_MV<%= MyPage.ExtensionName %>?AlbumID=<%= AlbumData.ID %>">幻灯片</a>
<% } %>
<%= FooterTemplate %></div>
