<%@ Control Language="C#" Inherits="Braletro.WebSite.Blogger.Plugins.RenteVex.Module.LinkList" %>
<div><h4><%= Title %></h4><%= HeaderTemplate %>
<asp:Repeater ID="rpLink" runat="server" OnItemCreated="rpLink_ItemCreated"><ItemTemplate><%# IconHtml %><a href="<%# HttpUtility.HtmlAttributeEncode(Eval("Url").ToString()) %>" target="<%# Eval("Target") %>" title="<%# HttpUtility.HtmlAttributeEncode(Eval("Description").ToString()) %>"><%# ShowImage && Eval("Image").ToString() != "" ? "<img src=\"" + HttpUtility.HtmlAttributeEncode(Eval("Image").ToString()) + "\" alt=\"\" />" : "" %><%# HttpUtility.HtmlEncode(Eval("Name").ToString()) %></a></ItemTemplate><SeparatorTemplate><%# SeparatorTemplate %></SeparatorTemplate></asp:Repeater>
<div><a href="<%= MyPage.MyBloggerUrl %>/Plugins/RenteVex/Default<%= MyPage.ExtensionName %>">更多链接</a></div>
<%= FooterTemplate %></div>
