<%@ Page Language="C#" Inherits="Braletro.WebSite.Blogger.Admin.Category.CategoryManage" MasterPageFile="~/Blogger/Admin/BloggerAdmin.master" %>
<%@ Register TagPrefix="webdiyer" Namespace="Wuqi.Webdiyer" Assembly="AspNetPager" %>
<asp:Content ContentPlaceHolderID="cphMainAdmin" runat="server">
<form id="MainForm" runat="server">
<h3><%= MyTitle %></h3>
<a href="<%= MyBloggerUrl %>/Admin/Category/CategoryAdd<%= ExtensionName %>?ModuleTypeName=<%= MyModuleType.TypeName %>">添加分类</a>
<table>
<tr><th>名称</th><th>显示名称</th><th>可见</th><th>浏览</th><th>操作</th></tr>
<asp:Repeater ID="rpCategoryList" runat="server"><ItemTemplate>
<tr><td><%# HttpUtility.HtmlEncode(Eval("Name").ToString()) %></td><td><%# HttpUtility.HtmlEncode(Eval("DisplayName").ToString()) %></td>
<td><%# Convert.ToBoolean(Eval("Visible")) ? "是" : "否" %></td><td><%# Eval("ViewCount") %></td>
<td><a href="<%# MyBloggerUrl %>/Admin/Category/CategoryEdit<%# ExtensionName %>?ModuleTypeName=<%# MyModuleType.TypeName %>&amp;CategoryID=<%# Eval("ID") %>">编辑</a>
<a href="<%# MyBloggerUrl %>/Admin/Category/CategoryDelete<%# ExtensionName %>?ModuleTypeName=<%# MyModuleType.TypeName %>&amp;CategoryID=<%# Eval("ID") %>">删除</a></td></tr>
</ItemTemplate></asp:Repeater>
</table>
<webdiyer:AspNetPager ID="Pager" runat="server" PageSize="20" OnPageChanged="Pager_PageChanged" />
</form>
</asp:Content>
