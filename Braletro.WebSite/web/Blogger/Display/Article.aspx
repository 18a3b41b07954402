<%@ Page Language="C#" Inherits="Braletro.WebSite.Blogger.Display.Article" MasterPageFile="~/Blogger/Blogger.master" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
<form id="MainForm" runat="server">
<h3><%= Server.HtmlEncode(ArticleData.Title) %></h3>
<%= ArticleData.PostTime.ToString(DateTimeFormat) %> | <%= CategoryHtml %> | <%= Server.HtmlEncode(ArticleData.AuthorName) %> | 来源: <%= Source %>
<div><%= ArticleData.Body %></div>
<%= TagHtml %>
<div>阅读(<%= ArticleData.ViewCount %>) | 评论(<%= ArticleData.CommentCount %>) | 引用(<%= ArticleData.TrackbackCount %>)</div>
<div>引用地址: <%= MyBloggerUrl %>/Trackback<%= ExtensionName %>?tbID=<%= ArticleData.ID %></div>
<a name="Comment"></a>
<h4>评论</h4>
<asp:PlaceHolder ID="phCommentList" runat="server" />
<h4>发表评论</h4>
<asp:PlaceHolder ID="phCommentAdd" runat="server" />
</form>
<asp:PlaceHolder ID="phSidebar" runat="server" />
</asp:Content>
