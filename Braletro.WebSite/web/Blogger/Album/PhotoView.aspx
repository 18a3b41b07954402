<%@ Page Language="C#" Inherits="VALRETEC.WebSite.Blog.Blogger.Admin.Album.PhotoView" MasterPageFile="~/Blogger/Blogger.master" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
<form id="MainForm" runat="server">
<h3><%= HttpUtility.HtmlEncode(PhotoData.Title) %></h3>
<a href="<%= MyBloggerUrl %>/Album/<%= AlbumData.ID %>/Default<%= ExtensionName %>">返回相册: <%= HttpUtility.HtmlEncode(AlbumData.Title) %></a>
| 转到第 <asp:TextBox ID="tbGoPhotoNum" runat="server" Columns="3" /> 张 <asp:Button ID="btnGoPhoto" runat="server" Text="转到" OnClick="btnGoPhoto_Click" />
<div><img src="<%= MyBloggerUrl %>/Album/GetPhoto<%= ExtensionName %>?PhotoID=<%= PhotoData.ID %>&amp;GetSmall=false" alt="<%= HttpUtility.HtmlAttributeEncode(PhotoData.Title) %>" /></div>
<div><%= HttpUtility.HtmlEncode(PhotoData.Description) %></div>
<div><a href="<%= MyBloggerUrl %>/Album/GetPhoto<%= ExtensionName %>?PhotoID=<%= PhotoData.ID %>&amp;GetSmall=false&amp;IsDownload=true">下载</a></div>
<a name="Comment"></a>
<h4>评论</h4>
<asp:PlaceHolder ID="phCommentList" runat="server" />
<h4>发表评论</h4>
<asp:PlaceHolder ID="phCommentAdd" runat="server" />
</form>
<asp:PlaceHolder ID="phSidebar" runat="server" />
</asp:Content>
