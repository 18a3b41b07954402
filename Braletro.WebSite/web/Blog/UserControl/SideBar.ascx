<%@ Control Language="C#" Inherits="Braletro.WebSite.Blog.UserControl.SideBar" %>
<div>
<h4>最新博客</h4>
<asp:Repeater ID="rpNewBlog" runat="server"><ItemTemplate><a href="<%# MyPage.BloggerUrl %>/<%# Eval("Name") %>/Default<%# MyPage.ExtensionName %>"><%# Eval("Title") %></a><br /></ItemTemplate></asp:Repeater>
<h4>访问最多</h4>
<asp:Repeater ID="rphvBlog" runat="server"><ItemTemplate><a href="<%# MyPage.BloggerUrl %>/<%# Eval("Name") %>/Default<%# MyPage.ExtensionName %>"><%# Eval("Title") %></a> (<%# Eval("ViewCount") %>)<br /></ItemTemplate></asp:Repeater>
<h4>日志最多</h4>
<asp:Repeater ID="rphpBlog" runat="server"><ItemTemplate><a href="<%# MyPage.BloggerUrl %>/<%# Eval("Name") %>/Default<%# MyPage.ExtensionName %>"><%# Eval("Title") %></a> (<%# Eval("PostCount") %>)<br /></ItemTemplate></asp:Repeater>
<h4>评论最多</h4>
<asp:Repeater ID="rphcBlog" runat="server"><ItemTemplate><a href="<%# MyPage.BloggerUrl %>/<%# Eval("Name") %>/Default<%# MyPage.ExtensionName %>"><%# Eval("Title") %></a> (<%# Eval("CommentCount") %>)<br /></ItemTemplate></asp:Repeater>
</div>
