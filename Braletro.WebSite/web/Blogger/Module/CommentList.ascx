<%@ Control Language="C#" Inherits="Braletro.WebSite.Blogger.Module.CommentList" %>
<%@ Register TagPrefix="webdiyer" Namespace="Wuqi.Webdiyer" Assembly="AspNetPager" %>
<asp:Repeater ID="rpComment" runat="server" OnItemCreated="rpComment_ItemCreated"><ItemTemplate>
<div><a name="Comment_<%# Eval("ID") %>"></a>
<strong><%# Eval("Title") %></strong> - <%# AuthorHtml %> <%# ((DateTime)Eval("AddTime")).ToString(MyPage.DateTimeFormat) %>
<div><%# Eval("Body") %></div>
</div>
</ItemTemplate></asp:Repeater>
<webdiyer:AspNetPager ID="Pager" runat="server" PageSize="10" UrlPageIndexName="page" />
