<%@ Page Language="C#" Inherits="VALRETEC.WebSite.Blog.Blogger.Album.AlbumView_MV" MasterPageFile="~/Blogger/Blogger.master" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
<form id="MainForm" runat="server">
<h3><%= HttpUtility.HtmlEncode(MyTitle) %></h3>
<a href="<%= MyBloggerUrl %>/Album/<%= AlbumID %>/Default<%= ExtensionName %>">列表浏览</a>
<div><% foreach (string p in Photos.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries)) { %><img src="<%= p %>" alt="" /> <% } %></div>
</form>
<asp:PlaceHolder ID="phSidebar" runat="server" />
</asp:Content>
