<%@ Page Language="C#" Inherits="Braletro.WebSite.Blogger.Admin.CommentEdit" MasterPageFile="~/Blogger/Admin/BloggerAdmin.master" %>
<asp:Content ContentPlaceHolderID="cphMainAdmin" runat="server">
<h3>评论查看</h3>
<% if (CommentData != null) { %>
<table>
<tr><td>标题</td><td><%= HttpUtility.HtmlEncode(CommentData.Title) %></td></tr>
<tr><td>作者</td><td><%= HttpUtility.HtmlEncode(CommentData.AuthorName) %> <%= HttpUtility.HtmlEncode(CommentData.AuthorMail) %> <%= HttpUtility.HtmlEncode(CommentData.AuthorUrl) %></td></tr>
<tr><td>IP</td><td><%= HttpUtility.HtmlEncode(CommentData.AuthorIP) %></td></tr>
<tr><td>时间</td><td><%= CommentData.AddTime %></td></tr>
<tr><td>状态</td><td><%= CommentData.CommentState == 1 ? "待审核" : "已审核" %></td></tr>
<tr><td>内容</td><td><%= HttpUtility.HtmlEncode(CommentData.Body) %></td></tr>
</table>
<a href="<%= MyBloggerUrl %>/Admin/Comment/CommentOperation<%= ExtensionName %>?Action=checkup&amp;ModuleTypeName=<%= MyModuleType.TypeName %>&amp;CommentID=<%= CommentData.ID %>">审核</a> |
<a href="<%= MyBloggerUrl %>/Admin/Comment/CommentOperation<%= ExtensionName %>?Action=delete&amp;ModuleTypeName=<%= MyModuleType.TypeName %>&amp;CommentID=<%= CommentData.ID %>">删除</a>
<% } %>
</asp:Content>
