<%@ Page Language="C#" Inherits="Braletro.WebSite.Blogger.Admin.Article.PostSelector" MasterPageFile="~/Blogger/Admin/BloggerAdmin.master" %>
<asp:Content ContentPlaceHolderID="cphMainAdmin" runat="server">
<form id="MainForm" runat="server">
<h3>撰写新日志: 选择类型</h3>
<asp:DataList ID="dlPostType" runat="server"><ItemTemplate>
<a href="<%# MyBloggerUrl %>/Admin/Article/Post_<%# Eval("Name") %>Add<%# ExtensionName %>"><%# Eval("DisplayName") %></a> <%# Eval("Description") %>
</ItemTemplate></asp:DataList>
</form>
</asp:Content>
