<%@ Page Language="C#" Inherits="VALRETEC.WebSite.Blog.Blogger.Album.Default" MasterPageFile="~/Blogger/Blogger.master" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
<form id="MainForm" runat="server">
<h3><%= MyTitle %></h3>
<a href="<%= MyBloggerUrl %>/Album/List<%= ExtensionName %>">所有相册</a>
<asp:Panel ID="plTopAlbum" runat="server">
<% if (htTopAlbumInfo["ID"] != null) { %>
<h4><a href="<%= MyBloggerUrl %>/Album/<%= htTopAlbumInfo["ID"] %>/Default<%= ExtensionName %>"><%= HttpUtility.HtmlEncode((string)htTopAlbumInfo["Title"]) %></a> <%= htTopAlbumInfo["ViewStatusIcon"] %></h4>
<img src="<%= htTopAlbumInfo["CoverPhoto"] %>" alt="封面" width="120" />
<div><%= HttpUtility.HtmlEncode((string)htTopAlbumInfo["Description"]) %></div>
<div>频道: <%= HttpUtility.HtmlEncode((string)htTopAlbumInfo["ChannelName"]) %> | 相片: <%= htTopAlbumInfo["PhotoNum"] %> | 浏览: <%= htTopAlbumInfo["ViewCount"] %> | 创建: <%= htTopAlbumInfo["AddTime"] %>
| <a href="<%= MyBloggerUrl %>/Album/AlbumView_MV<%= ExtensionName %>?AlbumID=<%= htTopAlbumInfo["ID"] %>">幻灯片</a></div>
<% } %>
<asp:Repeater ID="rpTopAlbumPhotoList" runat="server" OnItemCreated="rpTopAlbumPhotoList_ItemCreated"><ItemTemplate>
<a href="<%# MyBloggerUrl %>/Album/<%# Eval("AlbumID") %>/<%# Eval("ID") %><%# ExtensionName %>"><img src="<%# SmallPhotoUrl %>" alt="<%# HttpUtility.HtmlAttributeEncode(Eval("Title").ToString()) %>" /></a>
</ItemTemplate></asp:Repeater>
</asp:Panel>
<h4>相册列表</h4>
<asp:Repeater ID="rpAlbumList" runat="server" OnItemCreated="rpAlbumList_ItemCreated"><ItemTemplate>
<div><img src="<%# CoverPhoto %>" alt="封面" width="100" />
<a href="<%# MyBloggerUrl %>/Album/<%# Eval("ID") %>/Default<%# ExtensionName %>"><%# HttpUtility.HtmlEncode(Eval("Title").ToString()) %></a> <%# ViewStatusIcon %> (<%# PhotoNum %> 张)
<div><%# HttpUtility.HtmlEncode(AlbumDescription) %></div></div>
</ItemTemplate></asp:Repeater>
<h4>最新相片评论</h4>
<asp:Repeater ID="rpCommentList" runat="server" OnItemCreated="rpCommentList_ItemCreated"><ItemTemplate>
<div><a href="<%# MyBloggerUrl %>/CommentRedirect<%# ExtensionName %>?CommentID=<%# Eval("ID") %>" title="<%# HttpUtility.HtmlAttributeEncode(CommentFullTitle) %>"><%# HttpUtility.HtmlEncode(CommentTitle) %></a> - <%# HttpUtility.HtmlEncode(Eval("AuthorName").ToString()) %></div>
</ItemTemplate></asp:Repeater>
</form>
<asp:PlaceHolder ID="phSidebar" runat="server" />
</asp:Content>
