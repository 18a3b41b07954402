<%@ Page Language="C#" Inherits="VALRETEC.WebSite.Blog.Blogger.Admin.Album.PhotoAdd" MasterPageFile="~/Blogger/Admin/BloggerAdmin.master" %>
<asp:Content ContentPlaceHolderID="cphMainAdmin" runat="server">
<form id="MainForm" runat="server" enctype="multipart/form-data">
<h3><%= MyTitle %></h3>
<asp:Panel ID="plAlbumSelect" runat="server">
<h4>选择相册</h4>
<asp:Repeater ID="rpAlbum" runat="server" OnItemCreated="rpAlbum_ItemCreated"><ItemTemplate>
<div><a href="<%# MyBloggerUrl %>/Admin/Album/PhotoAdd<%# ExtensionName %>?AlbumID=<%# Eval("ID") %>"><%# HttpUtility.HtmlEncode(Eval("Title").ToString()) %></a>
<%# ViewStatusIcon %> <%# HttpUtility.HtmlEncode(ChannelName) %> (<%# PhotoNum %> 张)</div>
</ItemTemplate></asp:Repeater>
<h4>新建相册</h4>
<table>
<tr><td>标题</td><td><asp:TextBox ID="tbTitle" runat="server" MaxLength="255" /></td></tr>
<tr><td>频道</td><td><asp:DropDownList ID="ddlChannel" runat="server" /></td></tr>
<tr><td>描述</td><td><asp:TextBox ID="tbDescription" runat="server" TextMode="MultiLine" Rows="3" Columns="50" /></td></tr>
<tr><td>浏览权限</td><td><asp:RadioButtonList ID="rblViewStatus" runat="server" RepeatDirection="Horizontal" /></td></tr>
<tr><td>密码</td><td><asp:TextBox ID="tbPassword" runat="server" /></td></tr>
</table>
<asp:Button ID="btnAlbumCreate" runat="server" Text="创建相册并上传" OnClick="btnAlbumCreate_Click" />
</asp:Panel>
<asp:Panel ID="plUploadPhoto" runat="server">
<% if (AlbumData != null) { %><h4>上传到相册: <%= HttpUtility.HtmlEncode(AlbumData.Title) %></h4><% } %>
<div>上传张数 <select name="UploadCount"><option>1</option><option>2</option><option>3</option><option>4</option><option selected="selected">5</option></select></div>
<div>相片1 <input type="file" name="UploadFile_1" /></div>
<div>相片2 <input type="file" name="UploadFile_2" /></div>
<div>相片3 <input type="file" name="UploadFile_3" /></div>
<div>相片4 <input type="file" name="UploadFile_4" /></div>
<div>相片5 <input type="file" name="UploadFile_5" /></div>
<div>标签 (逗号分隔) <asp:TextBox ID="tbTags" runat="server" /></div>
<asp:Button ID="btUpload" runat="server" Text="上传" OnClick="btUpload_Click" />
</asp:Panel>
</form>
</asp:Content>
