<%@ Page Language="C#" Inherits="Braletro.WebSite.Blog.Admin.Article.ArticleDelete" MasterPageFile="~/Admin/Blogger/BlogAdmin.Master" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
<h3>删除日志</h3>
<% if (ArticleData != null) { %><p>日志: <%= HttpUtility.HtmlEncode(ArticleData.Title) %> (ID <%= ArticleData.ID %>, 发表于 <%= ArticleData.PostTime %>)</p><% } %>
<asp:Button ID="btDelete" runat="server" Text="确定删除" OnClick="btDelete_Click" />
</asp:Content>
