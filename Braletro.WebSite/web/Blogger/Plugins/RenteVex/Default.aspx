<%@ Page Language="C#" Inherits="Braletro.WebSite.Blogger.Plugins.RenteVex.Default" MasterPageFile="~/Blogger/Blogger.master" %>
<%@ Register TagPrefix="webdiyer" Namespace="Wuqi.Webdiyer" Assembly="AspNetPager" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
<form id="MainForm" runat="server">
<h3>链接</h3>
<div>分类: <a href="<%= MyBloggerUrl %>/Plugins/RenteVex/Default<%= ExtensionName %>">所有链接</a>
<asp:Repeater ID="rpLinkCategory" runat="server"><ItemTemplate> | <a href="<%# MyBloggerUrl %>/Plugins/RenteVex/Default<%# ExtensionName %>?CategoryID=<%# Eval("ID") %>"><%# HttpUtility.HtmlEncode(Eval("Name").ToString()) %></a></ItemTemplate></asp:Repeater></div>
<h4><%= HttpUtility.HtmlEncode(MyCategoryNameHtml) %></h4>
<asp:Repeater ID="rpLink" runat="server"><ItemTemplate>
<div><a href="<%# HttpUtility.HtmlAttributeEncode(Eval("Url").ToString()) %>" target="<%# Eval("Target") %>" rel="<%# Eval("Rel") %>"><%# HttpUtility.HtmlEncode(Eval("Name").ToString()) %></a>
<%# HttpUtility.HtmlEncode(Eval("Description").ToString()) %></div>
</ItemTemplate></asp:Repeater>
<webdiyer:AspNetPager ID="Pager" runat="server" PageSize="20" UrlPageIndexName="page" />
</form>
<asp:PlaceHolder ID="phSidebar" runat="server" />
</asp:Content>
