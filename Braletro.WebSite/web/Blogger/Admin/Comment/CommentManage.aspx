<%@ Page Language="C#" Inherits="Braletro.WebSite.Blogger.Admin.Comment.CommentManage" MasterPageFile="~/Blogger/Admin/BloggerAdmin.master" %>
<%@ Register TagPrefix="webdiyer" Namespace="Wuqi.Webdiyer" Assembly="AspNetPager" %>
<asp:Content ContentPlaceHolderID="cphMainAdmin" runat="server">
<form id="MainForm" runat="server">
<h3>评论管理</h3>
<asp:DropDownList ID="ddlCommentState" runat="server">
<asp:ListItem Value="-1" Text="所有评论" />
<asp:ListItem Value="1" Text="待审核" />
<asp:ListItem Value="2" Text="已审核" />
</asp:DropDownList>
作者 <asp:TextBox ID="tbAuthorName" runat="server" />
<asp:Button ID="btSelectData" runat="server" Text="筛选" OnClick="btSelectData_Click" />
<table>
<tr><th>选择</th><th>标题</th><th>作者</th><th>时间</th><th>状态</th></tr>
<asp:Repeater ID="rpComment" runat="server"><ItemTemplate>
<tr><td><asp:CheckBox ID="cbxSelect" runat="server" /><asp:Label ID="lbID" runat="server" Visible="false" Text='<%# Eval("ID") %>' /></td>
<td><a href="<%# MyBloggerUrl %>/Admin/CommentEdit<%# ExtensionName %>?ModuleTypeName=<%# MyModuleType.TypeName %>&amp;CommentID=<%# Eval("ID") %>"><%# HttpUtility.HtmlEncode(Eval("Title").ToString()) %></a></td>
<td><%# HttpUtility.HtmlEncode(Eval("AuthorName").ToString()) %></td><td><%# Eval("AddTime") %></td>
<td><%# Eval("CommentState").ToString() == "1" ? "待审核" : "已审核" %></td></tr>
</ItemTemplate></asp:Repeater>
</table>
<webdiyer:AspNetPager ID="Pager" runat="server" PageSize="20" OnPageChanged="Pager_PageChanged" />
<asp:Button ID="btCheckup" runat="server" Text="审核选中" OnClick="btCheckup_Click" />
<asp:Button ID="btDelete" runat="server" Text="删除选中" OnClick="btDelete_Click" />
</form>
</asp:Content>
