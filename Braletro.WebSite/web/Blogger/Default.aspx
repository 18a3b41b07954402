<%@ Page Language="C#" Inherits="Braletro.WebSite.Blogger.Default" MasterPageFile="~/Blogger/Blogger.master" %>
<asp:Content ContentPlaceHolderID="phHead" runat="server">
<link rel="alternate" type="application/rss+xml" title="RSS" href="<%= MyBloggerUrl %>/RSS2<%= ExtensionName %><%= FeedParams %>" />
</asp:Content>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
<form id="MainForm" runat="server">
<h3><%= ParamsHtml %></h3>
<asp:Repeater ID="rpArticleList" runat="server" OnItemCreated="rpArticleList_ItemCreated"><ItemTemplate>
<div>
<h4><a href="<%# MyBloggerUrl %>/<%# PostFile %>"><%# Eval("Title") %></a></h4>
<%# PostTime.ToString(DateTimeFormat) %> | <%# CategoryHtml %> | <%# Eval("AuthorName") %>
<div><%# PostBody %></div>
<%# ShowExcerpt ? "<a href=\"" + MyBloggerUrl + "/" + PostFile + "\">阅读全文</a>" : "" %>
<%# TagHtml %>
<div>阅读(<%# Eval("ViewCount") %>) | <a href="<%# MyBloggerUrl %>/<%# PostFile %>#Comment">评论(<%# Eval("CommentCount") %>)</a> | 引用(<%# Eval("TrackbackCount") %>)</div>
</div>
</ItemTemplate></asp:Repeater>
<a href="<%= MyBloggerUrl %>/ArticleList<%= ExtensionName %>">更多日志</a> | <a href="<%= MyBloggerUrl %>/RSS2<%= ExtensionName %><%= FeedParams %>">RSS</a>
</form>
<asp:PlaceHolder ID="phSidebar" runat="server" />
</asp:Content>
