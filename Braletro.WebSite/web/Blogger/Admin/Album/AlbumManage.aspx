<%@ Page Language="C#" Inherits="VALRETEC.WebSite.Blog.Blogger.Admin.Album.AlbumManage" MasterPageFile="~/Blogger/Admin/BloggerAdmin.master" %>
<asp:Content ContentPlaceHolderID="cphMainAdmin" runat="server">
<form id="MainForm" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<h3><%= MyTitle %></h3>
<a href="<%= MyBloggerUrl %>/Admin/Album/AlbumAdd<%= ExtensionName %>">创建相册</a> |
<a href="<%= MyBloggerUrl %>/Admin/Album/PhotoAdd<%= ExtensionName %>">上传相片</a> |
<a href="<%= MyBloggerUrl %>/Album/Default<%= ExtensionName %>">相册首页</a>
<div>上传空间: <%= ViewState["UploadMaxSize"] %> MB</div>
<asp:UpdateProgress ID="UpdateProgress1" runat="server" AssociatedUpdatePanelID="AlbumListUpdatePanel"><ProgressTemplate>处理中...</ProgressTemplate></asp:UpdateProgress>
<asp:UpdatePanel ID="AlbumListUpdatePanel" runat="server"><ContentTemplate>
<asp:Repeater ID="rpAlbum" runat="server" OnItemCreated="rpAlbum_ItemCreated" OnItemCommand="rpAlbum_UpdateCommand"><ItemTemplate>
<div>
<img src="<%# CoverPhoto %>" alt="封面" width="100" />
<asp:Label ID="lbAlbumID" runat="server" Text='<%# Eval("ID") %>' />
<asp:TextBox ID="tbTitle" runat="server" Text='<%# Eval("Title") %>' /> <asp:Button ID="btUpdateTitle" runat="server" Text="改标题" CommandArgument="UpdateTitle" />
<%# ViewStatusIcon %> <%# HttpUtility.HtmlEncode(ChannelName) %> (<%# PhotoNum %> 张)<br />
<%# HttpUtility.HtmlEncode(AlbumDescription) %><br />
<asp:TextBox ID="tbDescription" runat="server" TextMode="MultiLine" Rows="2" Columns="40" Text='<%# Eval("Description") %>' /> <asp:Button ID="btUpdateDescription" runat="server" Text="改说明" CommandArgument="UpdateDescription" /><br />
<a href="<%# MyBloggerUrl %>/Admin/Album/PhotoManage<%# ExtensionName %>?AlbumID=<%# Eval("ID") %>">相片管理</a>
<a href="<%# MyBloggerUrl %>/Admin/Album/PhotoAdd<%# ExtensionName %>?AlbumID=<%# Eval("ID") %>">上传相片</a>
<a href="<%# MyBloggerUrl %>/Admin/Album/AlbumEdit<%# ExtensionName %>?AlbumID=<%# Eval("ID") %>">设置</a>
<a href="<%# MyBloggerUrl %>/Album/<%# Eval("ID") %>/Default<%# ExtensionName %>">浏览</a>
<asp:Button ID="btDeleteAlbum" runat="server" Text="删除相册" CommandArgument="DeleteAlbum" />
</div>
</ItemTemplate></asp:Repeater>
</ContentTemplate></asp:UpdatePanel>
</form>
</asp:Content>
