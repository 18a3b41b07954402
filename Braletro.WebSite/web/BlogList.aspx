<%@ Page Language="C#" Inherits="Braletro.WebSite.Blog.BlogList" MasterPageFile="~/Blog/Blog.master" %>
<%@ Register TagPrefix="webdiyer" Namespace="Wuqi.Webdiyer" Assembly="AspNetPager" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
<form id="BlogList_MainForm" runat="server">
<h3>博客列表<%= KeywordNote %></h3>
<asp:Repeater ID="rpBlogList" runat="server"><ItemTemplate>
<div><a href="<%# BloggerUrl %>/<%# Eval("Name") %>/Default<%# ExtensionName %>"><%# Eval("Title") %></a> <%# Eval("SubTitle") %> (日志 <%# Eval("PostCount") %>, 访问 <%# Eval("ViewCount") %>)</div>
</ItemTemplate></asp:Repeater>
<webdiyer:AspNetPager ID="Pager" runat="server" PageSize="20" UrlPageIndexName="page" />
</form>
</asp:Content>
