<%@ Page Language="C#" Inherits="Braletro.WebSite.Blog.ArticleList" MasterPageFile="~/Blog/Blog.master" %>
<%@ Register TagPrefix="webdiyer" Namespace="Wuqi.Webdiyer" Assembly="AspNetPager" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
<form id="ArticleList_MainForm" runat="server">
<h3>日志列表<%= KeywordNote %></h3>
<asp:Repeater ID="rpArticleList" runat="server" OnItemCreated="rpArticleList_ItemCreated"><ItemTemplate>
<div>
<h4><a href="<%# MyBloggerUrl %>/<%# PostFile %>"><%# Eval("Title") %></a></h4>
<a href="<%# MyBloggerUrl %>/Default<%# ExtensionName %>"><%# Post_Blogger == null ? "" : Post_Blogger.Title %></a> <%# Eval("AuthorName") %> <%# PostTime.ToString("yyyy-MM-dd HH:mm") %>
<div><%# PostBody %></div>
<%# TagHtml %>
</div>
</ItemTemplate></asp:Repeater>
<webdiyer:AspNetPager ID="Pager" runat="server" PageSize="20" UrlPageIndexName="page" />
</form>
</asp:Content>
