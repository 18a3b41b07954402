<%@ Control Language="C#" Inherits="VALRETEC.WebSite.Blog.Blogger.Module.PhotoInfo" %>
<div><h4><%= Title %></h4><%= HeaderTemplate %>
<% if (PhotoData != null) { %>
标题: <%= HttpUtility.HtmlEncode(PhotoData.Title) %><br />
<% if (AlbumData != null) { %>相册: <a href="<%= MyPage.MyBloggerUrl %>/Album/<%= AlbumData.ID %>/Default<%= MyPage.ExtensionName %>"><%= HttpUtility.HtmlEncode(AlbumData.Title) %></a><br /><% } %>
说明: <%= HttpUtility.HtmlEncode(DescriptionDisplay) %><br />
权限: <%= ViewStatusDisplay %><br />
频道: <%= HttpUtility.HtmlEncode(ChannelDisplay) %><br />
文件: <%= HttpUtility.HtmlEncode(PhotoData.FileName) %> (<%= PhotoData.FileSize %> KB)<br />
浏览: <%= PhotoData.ViewCount %> | 评论: <%= PhotoData.CommentCount %><br />
上传: <%= PhotoData.AddTime.ToString(MyPage.DateTimeFormat) %><br />
<% } %>
标签: <asp:Repeater ID="rpTags" runat="server"><ItemTemplate><%# HttpUtility.HtmlEncode(Container.DataItem.ToString()) %> </ItemTemplate></asp:Repeater>
<%= FooterTemplate %></div>
