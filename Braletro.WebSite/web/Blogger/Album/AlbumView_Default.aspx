<%@ Page Language="C#" Inherits="VALRETEC.WebSite.Blog.Blogger.Album.AlbumView_Default" MasterPageFile="~/Blogger/Blogger.master" %>
<%@ Register TagPrefix="webdiyer" Namespace="Wuqi.Webdiyer" Assembly="AspNetPager" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
<form id="MainForm" runat="server">
<h3><%= HttpUtility.HtmlEncode(AlbumData.Title) %></h3>
<a href="<%= MyBloggerUrl %>/Album/Default<%= ExtensionName %>">相册首页</a> |
<a href="<%= MyBloggerUrl %>/Album/AlbumView_MV<%= ExtensionName %>?AlbumID=<%= AlbumID %>">幻灯片</a>
<webdiyer:AspNetPager ID="TopPager" runat="server" PageSize="12" OnPageChanged="TopPager_PageChanged" />
<asp:Repeater ID="rpPhoto" runat="server" OnItemCreated="rpPhoto_ItemCreated"><ItemTemplate>
<div><a href="<%# MyBloggerUrl %>/Album/<%# AlbumID %>/<%# Eval("ID") %><%# ExtensionName %>"><img src="<%# SmallPhotoUrl %>" alt="<%# HttpUtility.HtmlAttributeEncode(Eval("Title").ToString()) %>" /></a>
<a href="<%# PhotoUrl %>"><%# HttpUtility.HtmlEncode(Eval("Title").ToString()) %></a>
<div><%# HttpUtility.HtmlEncode(PhotoDescription) %></div></div>
</ItemTemplate></asp:Repeater>
<webdiyer:AspNetPager ID="BottomPager" runat="server" PageSize="12" OnPageChanged="BottomPager_PageChanged" />
</form>
<asp:PlaceHolder ID="phSidebar" runat="server" />
</asp:Content>
