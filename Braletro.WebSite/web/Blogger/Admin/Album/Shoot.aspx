<%@ Page Language="C#" Inherits="Braletro.WebSite.Blogger.Admin.Album.Shoot" MasterPageFile="~/Blogger/Admin/BloggerAdmin.master" %>
<asp:Content ContentPlaceHolderID="cphMainAdmin" runat="server">
<form id="MainForm" runat="server">
<h3>拍摄相片</h3>
<asp:Panel ID="plAlbumSelect" runat="server">
<h4>选择相册</h4>
<asp:Repeater ID="rpAlbum" runat="server" OnItemCreated="rpAlbum_ItemCreated"><ItemTemplate>
<div><a href="<%# MyBloggerUrl %>/Admin/Album/Shoot.aspx?AlbumID=<%# Eval("ID") %>"><%# HttpUtility.HtmlEncode(Eval("Title").ToString()) %></a>
<%# ViewStatusIcon %> <%# HttpUtility.HtmlEncode(ChannelName) %> (<%# PhotoNum %> 张)</div>
</ItemTemplate></asp:Repeater>
<h4>新建相册</h4>
<table>
<tr><td>标题</td><td><asp:TextBox ID="tbTitle" runat="server" /></td></tr>
<tr><td>频道</td><td><asp:DropDownList ID="ddlChannel" runat="server" /></td></tr>
<tr><td>描述</td><td><asp:TextBox ID="tbDescription" runat="server" TextMode="MultiLine" Rows="3" Columns="50" /></td></tr>
<tr><td>浏览权限</td><td><asp:RadioButtonList ID="rblViewStatus" runat="server" RepeatDirection="Horizontal" /></td></tr>
<tr><td>密码</td><td><asp:TextBox ID="tbPassword" runat="server" /></td></tr>
</table>
<asp:Button ID="btnAlbumCreate" runat="server" Text="创建相册并拍摄" OnClick="btnAlbumCreate_Click" />
</asp:Panel>
<asp:Panel ID="plShoot" runat="server">
<% if (AlbumData != null) { %><p>相册: <%= HttpUtility.HtmlEncode(AlbumData.Title) %>. 拍摄的相片数据 (XML: INFO/w, INFO/h, INFO/PX) 发送到:
<%= MyBloggerUrl %>/Admin/Album/ShootReceiveData<%= ExtensionName %>?AlbumID=<%= AlbumData.ID %></p><% } %>
相框: <asp:Repeater ID="rpShootFrame" runat="server"><ItemTemplate><%# Eval("Key") %> </ItemTemplate></asp:Repeater>
</asp:Panel>
</form>
</asp:Content>
