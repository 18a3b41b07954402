<%@ Page Language="C#" Inherits="VALRETEC.WebSite.Blog.Blogger.Admin.Album.AlbumEdit" MasterPageFile="~/Blogger/Admin/BloggerAdmin.master" %>
<asp:Content ContentPlaceHolderID="cphMainAdmin" runat="server">
<form id="MainForm" runat="server">
<h3><%= MyTitle %></h3>
<table>
<tr><td>标题</td><td><asp:TextBox ID="tbTitle" runat="server" MaxLength="255" /></td></tr>
<tr><td>频道</td><td><asp:DropDownList ID="ddlChannel" runat="server" /></td></tr>
<tr><td>描述</td><td><asp:TextBox ID="tbDescription" runat="server" TextMode="MultiLine" Rows="3" Columns="50" /></td></tr>
<tr><td>浏览权限</td><td><asp:RadioButtonList ID="rblViewStatus" runat="server" RepeatDirection="Horizontal" /></td></tr>
<tr><td>密码 (密码保护时)</td><td><asp:TextBox ID="tbPassword" runat="server" /></td></tr>
<tr><td>背景音乐</td><td><asp:TextBox ID="tbBgMusic" runat="server" MaxLength="255" /></td></tr>
<tr><td>置顶</td><td><asp:CheckBox ID="cbxLockTop" runat="server" Text="置顶" /></td></tr>
</table>
<asp:Button ID="btSave" runat="server" Text="保存" OnClick="btSave_Click" />
</form>
</asp:Content>
