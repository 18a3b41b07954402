<%@ Control Language="C#" Inherits="Braletro.WebSite.Blogger.Module.OwnerMemberInfo" %>
<div><h4><%= Title %></h4><%= HeaderTemplate %>
<%= FaceHtml %><br />
<a href="<%= MyPage.AppUrl %>/Member/InfoView<%= MyPage.ExtensionName %>?MemberID=<%= OwnerMemberData.ID %>"><%= Server.HtmlEncode(OwnerMemberData.DisplayName) %></a><br />
<%= AgeHtml %><br />
<%= WorkHtml %><br />
<%= LikeHtml %><br />
<%= IntroHtml %>
<%= FooterTemplate %></div>
