<%@ Page Language="C#" Inherits="Braletro.WebSite.Blogger.Admin.wp_Default" MasterPageFile="~/Blogger/Admin/BloggerAdmin.master" %>
<asp:Content ContentPlaceHolderID="cphMainAdmin" runat="server">
<form id="MainForm" runat="server">
<h3>首页版面</h3>
<asp:GridView ID="GridView1" runat="server" />
模块 <asp:DropDownList ID="ddlModule" runat="server" />
位置 <asp:DropDownList ID="ddlLayout" runat="server" />
<asp:Button ID="Button1" runat="server" Text="添加" />
</form>
</asp:Content>
