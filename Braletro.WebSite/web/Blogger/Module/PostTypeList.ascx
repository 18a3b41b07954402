<%@ Control Language="C#" Inherits="Braletro.WebSite.Blogger.Module.PostTypeList" %>
<div><h4><%= Title %></h4><%= HeaderTemplate %>
<asp:Repeater ID="rpPostType" runat="server"><ItemTemplate><a href="<%# MyPage.MyBloggerUrl %>/Default<%# MyPage.ExtensionName %>?PostType=<%# Eval("Name") %>"><%# Eval("DisplayName") %></a></ItemTemplate><SeparatorTemplate><%# SeparatorTemplate %></SeparatorTemplate></asp:Repeater>
<%= FooterTemplate %></div>
