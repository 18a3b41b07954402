<%@ Page Language="C#" Inherits="Braletro.WebSite.Blogger.Plugins.RenteVex.Admin.Default" MasterPageFile="~/Blogger/Admin/BloggerAdmin.master" %>
<%@ Register TagPrefix="webdiyer" Namespace="Wuqi.Webdiyer" Assembly="AspNetPager" %>
<asp:Content ContentPlaceHolderID="cphMainAdmin" runat="server">
<form id="MainForm" runat="server">
<h3><%= MyTitle %></h3>
<a href="<%= MyBloggerUrl %>/Plugins/RenteVex/Admin/LinkAdd<%= ExtensionName %>">添加链接</a> |
<a href="<%= MyBloggerUrl %>/Plugins/RenteVex/Admin/LinkCategoryManage<%= ExtensionName %>">链接分类管理</a>
<div>分类: <asp:DropDownList ID="ddlLinkCategory" runat="server" AppendDataBoundItems="true"><asp:ListItem Value="-1">全部</asp:ListItem></asp:DropDownList>
<asp:Button ID="btSelectData" runat="server" Text="查看" OnClick="btSelectData_Click" /></div>
<table>
<tr><th>选择</th><th>名称</th><th>网址</th><th>分类</th><th>评级</th><th>可见</th><th>操作</th></tr>
<asp:Repeater ID="rpLink" runat="server" OnItemCreated="rpLink_ItemCreated"><ItemTemplate>
<tr><td><asp:CheckBox ID="cbxSelect" runat="server" /><asp:Label ID="lbID" runat="server" Text='<%# Eval("ID") %>' /></td>
<td><%# HttpUtility.HtmlEncode(Eval("Name").ToString()) %></td>
<td><%# HttpUtility.HtmlEncode(Eval("Url").ToString()) %></td>
<td><%# MyCategoryData == null ? "" : HttpUtility.HtmlEncode(MyCategoryData.Name) %></td>
<td><%# Eval("Rating") %></td>
<td><%# (bool)Eval("Visible") ? "是" : "否" %></td>
<td><a href="<%# MyBloggerUrl %>/Plugins/RenteVex/Admin/LinkEdit<%# ExtensionName %>?LinkID=<%# Eval("ID") %>">编辑</a></td></tr>
</ItemTemplate></asp:Repeater>
</table>
<webdiyer:AspNetPager ID="Pager" runat="server" PageSize="20" OnPageChanged="Pager_PageChanged" />
<asp:Button ID="btDelete" runat="server" Text="删除选中" OnClick="btDelete_Click" />
</form>
</asp:Content>
