<%@ Page Language="C#" Inherits="Braletro.WebSite.Blogger.Admin.Category.CategoryAdd" MasterPageFile="~/Blogger/Admin/BloggerAdmin.master" %>
<asp:Content ContentPlaceHolderID="cphMainAdmin" runat="server">
<form id="MainForm" runat="server">
<h3><%= MyTitle %></h3>
<table>
<tr><td>名称</td><td><asp:TextBox ID="tbName" runat="server" /> (用于网址)</td></tr>
<tr><td>显示名称</td><td><asp:TextBox ID="tbDisplayName" runat="server" /></td></tr>
<tr><td>描述</td><td><asp:TextBox ID="tbDescription" runat="server" TextMode="MultiLine" Rows="3" Columns="50" /></td></tr>
<tr><td>图标</td><td><asp:DropDownList ID="ddlIcon" runat="server" /> <img name="LinkIconPreview" alt="" style="display:none" /></td></tr>
<tr><td>显示</td><td><asp:CheckBox ID="cbxVisible" runat="server" Checked="true" Text="可见" /></td></tr>
</table>
<asp:Button ID="btAdd" runat="server" Text="添加" OnClick="btAdd_Click" />
</form>
</asp:Content>
