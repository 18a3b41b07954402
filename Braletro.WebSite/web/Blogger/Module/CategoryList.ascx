<%@ Control Language="C#" Inherits="Braletro.WebSite.Blogger.Module.CategoryList" %>
<div><h4><%= Title %></h4><%= HeaderTemplate %>
<asp:Repeater ID="rpCategory" runat="server" OnItemCreated="rpCategory_ItemCreated"><ItemTemplate><%# IconHtml %><a href="<%# MyPage.MyBloggerUrl %>/Category/<%# Eval("Name") %>/Default<%# MyPage.ExtensionName %>"><%# Eval("DisplayName") %></a></ItemTemplate><SeparatorTemplate><%# SeparatorTemplate %></SeparatorTemplate></asp:Repeater>
<%= SeparatorTemplate %><a href="<%= MyPage.MyBloggerUrl %>/Category/Default<%= MyPage.ExtensionName %>">未分类</a>
<%= FooterTemplate %></div>
