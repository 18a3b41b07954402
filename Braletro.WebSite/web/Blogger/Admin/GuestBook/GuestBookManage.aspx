<%@ Page Language="C#" Inherits="Braletro.WebSite.Blogger.Admin.GuestBook.GuestBookManage" MasterPageFile="~/Blogger/Admin/BloggerAdmin.master" %>
<%@ Register TagPrefix="webdiyer" Namespace="Wuqi.Webdiyer" Assembly="AspNetPager" %>
<asp:Content ContentPlaceHolderID="cphMainAdmin" runat="server">
<form id="MainForm" runat="server">
<h3>留言管理</h3>
<asp:DropDownList ID="ddlState" runat="server">
<asp:ListItem Value="-1" Text="所有留言" />
<asp:ListItem Value="1" Text="公开" />
<asp:ListItem Value="2" Text="悄悄话" />
</asp:DropDownList>
作者 <asp:TextBox ID="tbAuthorName" runat="server" />
<asp:Button ID="btSelectData" runat="server" Text="筛选" OnClick="btSelectData_Click" />
<table>
<tr><th>选择</th><th>标题</th><th>作者</th><th>时间</th><th>操作</th></tr>
<asp:Repeater ID="rpGuestBook" runat="server"><ItemTemplate>
<tr><td><asp:CheckBox ID="cbxSelect" runat="server" /><asp:Label ID="lbID" runat="server" Visible="false" Text='<%# Eval("ID") %>' /></td>
<td><%# HttpUtility.HtmlEncode(Eval("Title").ToString()) %><br /><%# HttpUtility.HtmlEncode(Eval("Body").ToString()) %></td>
<td><%# HttpUtility.HtmlEncode(Eval("AuthorName").ToString()) %></td><td><%# Eval("AddTime") %></td>
<td><a href="<%# MyBloggerUrl %>/Admin/GuestBook/GuestBookEdit<%# ExtensionName %>?GuestBookID=<%# Eval("ID") %>">编辑</a></td></tr>
</ItemTemplate></asp:Repeater>
</table>
<webdiyer:AspNetPager ID="Pager" runat="server" PageSize="20" OnPageChanged="Pager_PageChanged" />
<asp:Button ID="btDelete" runat="server" Text="删除选中" OnClick="btDelete_Click" />
</form>
</asp:Content>
