<%@ Page Language="C#" Inherits="Braletro.WebSite.Blogger.Admin.GuestBook.GuestBookOperation" MasterPageFile="~/Blogger/Admin/BloggerAdmin.master" %>
<asp:Content ContentPlaceHolderID="cphMainAdmin" runat="server">
<form id="MainForm" runat="server">
<h3><%= ActionText %>留言</h3>
<p>确定<%= ActionText %>以下留言?</p>
<asp:Repeater ID="rpGuestBook" runat="server"><ItemTemplate>
<div><b><%# HttpUtility.HtmlEncode(Eval("Title").ToString()) %></b> - <%# HttpUtility.HtmlEncode(Eval("AuthorName").ToString()) %> <%# Eval("AddTime") %><br /><%# HttpUtility.HtmlEncode(Eval("Body").ToString()) %></div>
</ItemTemplate></asp:Repeater>
<asp:Button ID="btEnter" runat="server" Text="确定" OnClick="btEnter_Click" />
</form>
</asp:Content>
