<%@ Page Language="C#" Inherits="Braletro.WebSite.Blog.BlogStar" MasterPageFile="~/Blog/Blog.master" %>
<%@ Register TagPrefix="webdiyer" Namespace="Wuqi.Webdiyer" Assembly="AspNetPager" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
<form id="MainForm" runat="server">
<h3>博客之星</h3>
<asp:Repeater ID="rpBlogStar" runat="server" OnItemCreated="rpBlogStar_ItemCreated"><ItemTemplate>
<div><%# BlogStar_Data == null ? "" : "<a href=\"" + BloggerUrl + "/" + BlogStar_Data.Name + "/Default" + ExtensionName + "\">" + BlogStar_Data.Title + "</a>" %> <%# Eval("Image").ToString() == "" ? "" : "<img src=\"" + Eval("Image") + "\" alt=\"\" />" %> <%# Eval("Notes") %></div>
</ItemTemplate></asp:Repeater>
<webdiyer:AspNetPager ID="Pager" runat="server" PageSize="20" UrlPageIndexName="page" />
</form>
</asp:Content>
