<%@ Page Language="C#" Inherits="VALRETEC.WebSite.Blog.Blogger.Admin.Album.PhotoEdit" MasterPageFile="~/Blogger/Admin/BloggerAdmin.master" %>
<asp:Content ContentPlaceHolderID="cphMainAdmin" runat="server">
<form id="MainForm" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:UpdateProgress ID="UpdateProgress1" runat="server"><ProgressTemplate>处理中...</ProgressTemplate></asp:UpdateProgress>
<h3><%= MyTitle %></h3>
<asp:UpdatePanel ID="NavUpdatePanel" runat="server"><ContentTemplate>
<a href="<%= MyBloggerUrl %>/Admin/Album/PhotoManage<%= ExtensionName %>?AlbumID=<%= PhotoData.AlbumID %>">返回相片管理</a>
| 转到第 <asp:TextBox ID="tbGoPhotoNum" runat="server" Columns="3" /> 张 <asp:Button ID="btnGoPhoto" runat="server" Text="转到" OnClick="btnGoPhoto_Click" />
</ContentTemplate></asp:UpdatePanel>
<div><img src="<%= MyBloggerUrl %>/Album/GetPhoto<%= ExtensionName %>?PhotoID=<%= PhotoID %>&amp;GetSmall=true" alt="<%= HttpUtility.HtmlAttributeEncode(PhotoData.Title) %>" /></div>
<asp:UpdatePanel ID="TitleUpdatePanel" runat="server"><ContentTemplate>
<div>标题 <asp:TextBox ID="tbTitle" runat="server" MaxLength="255" /> <asp:Button ID="btSaveTitle" runat="server" Text="保存标题" OnClick="btUpdateTitle_Click" /></div>
</ContentTemplate></asp:UpdatePanel>
<asp:UpdatePanel ID="ViewStatusUpdatePanel" runat="server"><ContentTemplate>
<div>浏览权限: <%= ViewState["ViewStatusDisplay"] %>
<asp:RadioButtonList ID="rblViewStatus" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" />
密码 <asp:TextBox ID="tbPassword" runat="server" /> <asp:Button ID="btUpdateViewStatus" runat="server" Text="保存权限" OnClick="btUpdateViewStatus_Click" /></div>
</ContentTemplate></asp:UpdatePanel>
<asp:UpdatePanel ID="DescriptionUpdatePanel" runat="server"><ContentTemplate>
<div>说明: <%= HttpUtility.HtmlEncode(Convert.ToString(ViewState["PhotoDescriptionDisplay"])) %><br />
<asp:TextBox ID="tbDescription" runat="server" TextMode="MultiLine" Rows="3" Columns="50" /> <asp:Button ID="btUpdateDescription" runat="server" Text="保存说明" OnClick="btUpdateDescription_Click" /></div>
</ContentTemplate></asp:UpdatePanel>
<asp:UpdatePanel ID="AlbumIDUpdatePanel" runat="server"><ContentTemplate>
<div>所属相册: <%= HttpUtility.HtmlEncode(Convert.ToString(ViewState["AlbumTitle"])) %>
<asp:DropDownList ID="ddlAlbumID" runat="server" /> <asp:Button ID="btUpdateAlbumID" runat="server" Text="移动" OnClick="btUpdateAlbumID_Click" /></div>
</ContentTemplate></asp:UpdatePanel>
<asp:UpdatePanel ID="ChannelIDUpdatePanel" runat="server"><ContentTemplate>
<div>频道: <%= HttpUtility.HtmlEncode(Convert.ToString(ViewState["ChannelDisplayName"])) %>
<asp:DropDownList ID="ddlChannelID" runat="server" /> <asp:Button ID="btUpdateChannelID" runat="server" Text="保存频道" OnClick="btUpdateChannelID_Click" /></div>
</ContentTemplate></asp:UpdatePanel>
<asp:UpdatePanel ID="TagsUpdatePanel" runat="server"><ContentTemplate>
<div>标签:
<asp:Repeater ID="rpTags" runat="server"><ItemTemplate><%# HttpUtility.HtmlEncode(Container.DataItem.ToString()) %> <asp:ImageButton ID="imgbtnTagDelete" runat="server" AlternateText="删除" CommandArgument='<%# Container.DataItem %>' OnClick="imgbtnTagDelete_Click" /> </ItemTemplate></asp:Repeater>
<asp:TextBox ID="tbTag" runat="server" /> <asp:Button ID="btnAddTag" runat="server" Text="添加标签" OnClick="btnAddTag_Click" /></div>
</ContentTemplate></asp:UpdatePanel>
<asp:UpdatePanel ID="OtherInfoUpdatePanel" runat="server"><ContentTemplate>
<div>大小 <%= PhotoData.FileSize %> KB | 浏览 <%= PhotoData.ViewCount %> | 评论 <%= PhotoData.CommentCount %> | 上传 <%= PhotoData.AddTime %></div>
<asp:ImageButton ID="imgSetCover" runat="server" AlternateText="设为封面" OnClick="imgSetCover_Click" />
<asp:ImageButton ID="imgDeletePhoto" runat="server" AlternateText="删除相片" OnClick="imgDeletePhoto_Click" />
</ContentTemplate></asp:UpdatePanel>
</form>
</asp:Content>
