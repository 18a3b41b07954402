<%@ Page Language="C#" Inherits="Braletro.WebSite.Blogger.Admin.Default" MasterPageFile="~/Blogger/Admin/BloggerAdmin.master" %>
<asp:Content ContentPlaceHolderID="cphMainAdmin" runat="server">
<h3>控制面板</h3>
<div><%= Config["BloggerNotify"] %></div>
<p>欢迎 <%= HttpUtility.HtmlEncode(Member.DisplayName) %>. 待审核评论: <%= CommentNum %> 条.</p>
<h4>最新评论 (<%= ShowCommentNum %>)</h4>
<asp:Repeater ID="rpComment" runat="server"><ItemTemplate>
<div><a href="<%# MyBloggerUrl %>/Admin/CommentEdit<%# ExtensionName %>?ModuleTypeName=Braletro.Article&amp;CommentID=<%# Eval("ID") %>"><%# HttpUtility.HtmlEncode(Eval("Title").ToString()) %></a>
- <%# HttpUtility.HtmlEncode(Eval("AuthorName").ToString()) %> <%# Eval("AddTime") %> <%# Eval("CommentState").ToString() == "1" ? "(待审核)" : "" %></div>
</ItemTemplate></asp:Repeater>
</asp:Content>
