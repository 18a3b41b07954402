<%@ Page Language="C#" Inherits="VALRETEC.WebSite.Blog.Blogger.Admin.Album.PhotoManage" MasterPageFile="~/Blogger/Admin/BloggerAdmin.master" %>
<%@ Register TagPrefix="webdiyer" Namespace="Wuqi.Webdiyer" Assembly="AspNetPager" %>
<asp:Content ContentPlaceHolderID="cphMainAdmin" runat="server">
<form id="MainForm" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<h3><%= MyTitle %>: <%= HttpUtility.HtmlEncode(AlbumData.Title) %></h3>
<a href="<%= MyBloggerUrl %>/Admin/Album/AlbumManage<%= ExtensionName %>">相册管理</a> |
<a href="<%= MyBloggerUrl %>/Admin/Album/PhotoAdd<%= ExtensionName %>?AlbumID=<%= AlbumID %>">上传相片</a> |
<a href="<%= MyBloggerUrl %>/Album/<%= AlbumID %>/Default<%= ExtensionName %>">浏览相册</a>
<asp:UpdateProgress ID="UpdateProgress1" runat="server" AssociatedUpdatePanelID="PhotoListUpdatePanel"><ProgressTemplate>处理中...</ProgressTemplate></asp:UpdateProgress>
<asp:UpdatePanel ID="PhotoListUpdatePanel" runat="server"><ContentTemplate>
<webdiyer:AspNetPager ID="TopPager" runat="server" PageSize="12" OnPageChanged="TopPager_PageChanged" />
<asp:Repeater ID="rpPhoto" runat="server" OnItemCreated="rpPhoto_ItemCreated" OnItemCommand="rpPhoto_UpdateCommand"><ItemTemplate>
<div>
<a href="<%# MyBloggerUrl %>/Admin/Album/PhotoEdit<%# ExtensionName %>?PhotoID=<%# Eval("ID") %>"><img src="<%# PhotoUrl %>" alt="<%# HttpUtility.HtmlAttributeEncode(Eval("Title").ToString()) %>" /></a>
<asp:Label ID="lbPhotoID" runat="server" Text='<%# Eval("ID") %>' /> <%# ViewStatusIcon %>
<asp:TextBox ID="tbTitle" runat="server" Text='<%# Eval("Title") %>' /> <asp:Button ID="btUpdateTitle" runat="server" Text="改标题" CommandArgument="UpdateTitle" /><br />
<%# HttpUtility.HtmlEncode(PhotoDescription) %><br />
<asp:TextBox ID="tbDescription" runat="server" TextMode="MultiLine" Rows="2" Columns="40" Text='<%# Eval("Description") %>' /> <asp:Button ID="btUpdateDescription" runat="server" Text="改说明" CommandArgument="UpdateDescription" /><br />
<a href="<%# MyBloggerUrl %>/Admin/Album/PhotoEdit<%# ExtensionName %>?PhotoID=<%# Eval("ID") %>">编辑</a>
<asp:Button ID="btSetCover" runat="server" Text="设为封面" CommandArgument="SetCover" />
<asp:Button ID="btDeletePhoto" runat="server" Text="删除" CommandArgument="DeletePhoto" />
</div>
</ItemTemplate></asp:Repeater>
<webdiyer:AspNetPager ID="BottomPager" runat="server" PageSize="12" OnPageChanged="BottomPager_PageChanged" />
</ContentTemplate></asp:UpdatePanel>
</form>
</asp:Content>
