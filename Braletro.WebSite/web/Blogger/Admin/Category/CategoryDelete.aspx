<%@ Page Language="C#" Inherits="Braletro.WebSite.Blogger.Admin.Category.CategoryDelete" MasterPageFile="~/Blogger/Admin/BloggerAdmin.master" %>
<asp:Content ContentPlaceHolderID="cphMainAdmin" runat="server">
<form id="MainForm" runat="server">
<h3><%= MyTitle %></h3>
<% if (CategoryData != null) { %><p>删除分类: <%= HttpUtility.HtmlEncode(CategoryData.DisplayName) %></p><% } %>
分类下的日志移动到: <asp:DropDownList ID="ddlMoveToCategory" runat="server" />
<asp:Button ID="btDelete" runat="server" Text="删除" OnClick="btDelete_Click" />
</form>
</asp:Content>
