<%@ Page Language="C#" Inherits="Braletro.WebSite.Blogger.ArticleList" MasterPageFile="~/Blogger/Blogger.master" %>
<%@ Register TagPrefix="webdiyer" Namespace="Wuqi.Webdiyer" Assembly="AspNetPager" %>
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
<webdiyer:AspNetPager ID="Pager" runat="server" PageSize="10" UrlPageIndexName="page" />
<a href="<%= MyBloggerUrl %>/RSS2<%= ExtensionName %><%= FeedParams %>">RSS</a>
</form>
<asp:PlaceHolder ID="phSidebar" runat="server" />
</asp:Content>
