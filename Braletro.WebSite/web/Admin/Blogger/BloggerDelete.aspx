<%@ Page Language="C#" Inherits="Braletro.WebSite.Blog.Admin.BloggerDelete" MasterPageFile="~/Admin/Blogger/BlogAdmin.Master" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
<h3>删除会员博客</h3>
<% if (BloggerEntity != null) { %><p>博客: <%= HttpUtility.HtmlEncode(BloggerEntity.Title) %> (<%= HttpUtility.HtmlEncode(BloggerEntity.Name) %>, ID <%= BloggerEntity.ID %>)</p><% } %>
<p>删除后该博客的一切数据都将被清除。</p>
<asp:Button ID="btDelete" runat="server" Text="确定删除" OnClick="btDelete_Click" />
</asp:Content>
