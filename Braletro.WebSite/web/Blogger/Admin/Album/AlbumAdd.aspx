<%@ Page Language="C#" Inherits="VALRETEC.WebSite.Blog.Blogger.Admin.Album.AlbumAdd" MasterPageFile="~/Blogger/Admin/BloggerAdmin.master" %>
<asp:Content ContentPlaceHolderID="cphMainAdmin" runat="server">
<form id="MainForm" runat="server">
<h3><%= MyTitle %></h3>
<table>
<tr><td>标题</td><td><asp:TextBox ID="tbTitle" runat="server" MaxLength="255" /></td></tr>
<tr><td>频道</td><td><asp:DropDownList ID="ddlChannel" runat="server" /></td></tr>
<tr><td>描述</td><td><asp:TextBox ID="tbDescription" runat="server" TextMode="MultiLine" Rows="3" Columns="50" /></td></tr>
<tr><td>浏览权限</td><td><asp:RadioButtonList ID="rblViewStatus" runat="server" RepeatDirection="Horizontal" /></td></tr>
<tr><td>密码 (密码保护时)</td><td><asp:TextBox ID="tbPassword" runat="server" /></td></tr>
</table>
<asp:Button ID="btSave" runat="server" Text="创建" OnClick="btSave_Click" />
</form>
</asp:Content>
