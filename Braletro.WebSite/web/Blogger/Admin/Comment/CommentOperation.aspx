<%@ Page Language="C#" Inherits="Braletro.WebSite.Blogger.Admin.Comment.CommentOperation" MasterPageFile="~/Blogger/Admin/BloggerAdmin.master" %>
<asp:Content ContentPlaceHolderID="cphMainAdmin" runat="server">
<form id="MainForm" runat="server">
<h3><%= ActionText %>评论</h3>
<p>确定<%= ActionText %>以下评论?</p>
<asp:Repeater ID="rpComment" runat="server"><ItemTemplate>
<div><b><%# HttpUtility.HtmlEncode(Eval("Title").ToString()) %></b> - <%# HttpUtility.HtmlEncode(Eval("AuthorName").ToString()) %> <%# Eval("AddTime") %><br /><%# HttpUtility.HtmlEncode(Eval("Body").ToString()) %></div>
</ItemTemplate></asp:Repeater>
<asp:Button ID="btEnter" runat="server" Text="确定" OnClick="btEnter_Click" />
</form>
</asp:Content>
