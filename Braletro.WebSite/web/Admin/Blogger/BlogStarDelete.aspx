<%@ Page Language="C#" Inherits="Braletro.WebSite.Blog.Admin.BlogStarDelete" MasterPageFile="~/Admin/Blogger/BlogAdmin.Master" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
<h3>删除博客之星</h3>
<% if (BlogStarEntity != null) { %><p>申请 ID <%= BlogStarEntity.ID %>: <%= HttpUtility.HtmlEncode(BlogStarEntity.Notes) %></p><% } %>
<% if (MyBlogEntity != null) { %><p>博客: <%= HttpUtility.HtmlEncode(MyBlogEntity.Title) %> (<%= HttpUtility.HtmlEncode(MyBlogEntity.Name) %>)</p><% } %>
<asp:Button ID="btDelete" runat="server" Text="确定删除" OnClick="btDelete_Click" />
</asp:Content>
