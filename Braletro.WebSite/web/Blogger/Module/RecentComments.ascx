<%@ Control Language="C#" Inherits="Braletro.WebSite.Blogger.Module.RecentComments" %>
<div><h4><%= Title %></h4><%= HeaderTemplate %>
<asp:Repeater ID="rpComment" runat="server" OnItemCreated="rpComment_ItemCreated"><ItemTemplate><a href="<%# MyPage.MyBloggerUrl %>/CommentRedirect<%# MyPage.ExtensionName %>?CommentID=<%# Eval("ID") %>" title="<%# Server.HtmlEncode(CommentFullTitle) %>"><%# CommentTitle %></a></ItemTemplate><SeparatorTemplate><%# SeparatorTemplate %></SeparatorTemplate></asp:Repeater>
<%= FooterTemplate %></div>
