<%@ Page Language="C#" Inherits="Braletro.WebSite.Blogger.GuestBook" MasterPageFile="~/Blogger/Blogger.master" %>
<%@ Register TagPrefix="webdiyer" Namespace="Wuqi.Webdiyer" Assembly="AspNetPager" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
<form id="MainForm" runat="server">
<h3>留言本</h3>
<% if (IsBlogOwnerMember) { %><a href="<%= MyBloggerUrl %>/GuestBook/Public<%= ExtensionName %>">公开</a> | <a href="<%= MyBloggerUrl %>/GuestBook/Private<%= ExtensionName %>">悄悄话</a> | <a href="<%= MyBloggerUrl %>/GuestBook/All<%= ExtensionName %>">全部</a><% } %>
<asp:Repeater ID="rpGuestBookList" runat="server" OnItemCreated="rpGuestBookList_ItemCreated"><ItemTemplate>
<div>
<h4><%# Eval("Title") %></h4>
<%# AuthorHtml %> <%# ((DateTime)Eval("AddTime")).ToString(DateTimeFormat) %>
<div><%# Eval("Body") %></div>
</div>
</ItemTemplate></asp:Repeater>
<webdiyer:AspNetPager ID="Pager" runat="server" PageSize="10" UrlPageIndexName="page" />
<h4>签写留言</h4>
<table>
<tr><td>名称</td><td><asp:TextBox ID="tbAuthorName" runat="server" MaxLength="60" /> <asp:CheckBox ID="cbxIsAnonymous" runat="server" Text="匿名" /> <asp:CheckBox ID="cbxIsPrivate" runat="server" Text="悄悄话" /></td></tr>
<tr><td>邮箱</td><td><asp:TextBox ID="tbAuthorMail" runat="server" MaxLength="60" /></td></tr>
<tr><td>主页</td><td><asp:TextBox ID="tbAuthorUrl" runat="server" MaxLength="255" /></td></tr>
<tr><td>标题</td><td><asp:TextBox ID="tbTitle" runat="server" MaxLength="255" /></td></tr>
<tr><td>内容</td><td><asp:TextBox ID="tbBody" runat="server" TextMode="MultiLine" Rows="6" Columns="50" /></td></tr>
</table>
<asp:Button ID="btSave" runat="server" Text="提交" OnClick="btSave_Click" />
</form>
<asp:PlaceHolder ID="phSidebar" runat="server" />
</asp:Content>
