<%@ Page Language="C#" Inherits="VALRETEC.WebSite.Blog.Blogger.Album.List" MasterPageFile="~/Blogger/Blogger.master" %>
<%@ Register TagPrefix="webdiyer" Namespace="Wuqi.Webdiyer" Assembly="AspNetPager" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
<form id="MainForm" runat="server">
<h3>相册列表</h3>
<a href="<%= MyBloggerUrl %>/Album/Default<%= ExtensionName %>">相册首页</a>
<webdiyer:AspNetPager ID="TopPager" runat="server" PageSize="10" OnPageChanged="TopPager_PageChanged" />
<asp:Repeater ID="rpAlbumList" runat="server" OnItemCreated="rpAlbumList_ItemCreated"><ItemTemplate>
<div><img src="<%# CoverPhoto %>" alt="封面" width="100" />
<a href="<%# MyBloggerUrl %>/Album/<%# Eval("ID") %>/Default<%# ExtensionName %>"><%# HttpUtility.HtmlEncode(Eval("Title").ToString()) %></a> <%# ViewStatusIcon %> (<%# PhotoNum %> 张, 浏览 <%# Eval("ViewCount") %>)
<div><%# HttpUtility.HtmlEncode(AlbumDescription) %></div></div>
</ItemTemplate></asp:Repeater>
<webdiyer:AspNetPager ID="BottomPager" runat="server" PageSize="10" OnPageChanged="BottomPager_PageChanged" />
</form>
<asp:PlaceHolder ID="phSidebar" runat="server" />
</asp:Content>
