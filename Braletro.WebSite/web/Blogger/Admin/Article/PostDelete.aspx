<%@ Page Language="C#" Inherits="Braletro.WebSite.Blogger.Admin.Article.PostDelete" MasterPageFile="~/Blogger/Admin/BloggerAdmin.master" %>
<asp:Content ContentPlaceHolderID="cphMainAdmin" runat="server">
<form id="MainForm" runat="server">
<h3>删除日志</h3>
<% if (ArticleData != null) { %><p>确定删除日志 <a href="<%= PostPath %>"><%= HttpUtility.HtmlEncode(ArticleData.Title) %></a> ?</p><% } %>
<asp:Button ID="btDelete" runat="server" Text="删除" OnClick="btDelete_Click" />
</form>
</asp:Content>
