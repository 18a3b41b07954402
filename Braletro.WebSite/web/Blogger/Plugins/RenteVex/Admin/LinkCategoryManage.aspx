<%@ Page Language="C#" Inherits="Braletro.WebSite.Blogger.Plugins.RenteVex.Admin.LinkCategoryManage" MasterPageFile="~/Blogger/Admin/BloggerAdmin.master" %>
<%@ Register TagPrefix="webdiyer" Namespace="Wuqi.Webdiyer" Assembly="AspNetPager" %>
<asp:Content ContentPlaceHolderID="cphMainAdmin" runat="server">
<form id="MainForm" runat="server">
<h3><%= MyTitle %></h3>
<a href="<%= MyBloggerUrl %>/Plugins/RenteVex/Admin/Default<%= ExtensionName %>">链接管理</a>
<table>
<tr><th>名称</th><th>排序</th><th>升序</th><th>最多显示</th><th>操作</th></tr>
<asp:Repeater ID="rpLinkCategory" runat="server"><ItemTemplate>
<tr><td><%# HttpUtility.HtmlEncode(Eval("Name").ToString()) %></td><td><%# Eval("SortOrder") %></td><td><%# (bool)Eval("SortAsc") ? "是" : "否" %></td><td><%# Eval("ListLimit") %></td>
<td><a href="<%# MyBloggerUrl %>/Plugins/RenteVex/Admin/LinkCategoryEdit<%# ExtensionName %>?CategoryID=<%# Eval("ID") %>">编辑</a>
<a href="<%# MyBloggerUrl %>/Plugins/RenteVex/Admin/LinkCategoryManage<%# ExtensionName %>?Action=Delete&amp;CategoryID=<%# Eval("ID") %>&amp;Token=<%# DeleteToken %>">删除</a>
<a href="<%# MyBloggerUrl %>/Plugins/RenteVex/Admin/LinkAdd<%# ExtensionName %>?CategoryID=<%# Eval("ID") %>">添加链接</a></td></tr>
</ItemTemplate></asp:Repeater>
</table>
<webdiyer:AspNetPager ID="Pager" runat="server" PageSize="20" OnPageChanged="Pager_PageChanged" />
<h4>添加链接分类</h4>
<table>
<tr><td>名称</td><td><asp:TextBox ID="tbName" runat="server" MaxLength="60" /></td></tr>
<tr><td>图标</td><td><asp:DropDownList ID="ddlIcon" runat="server" /> <img name="LinkIconPreview" alt="" style="display:none" /></td></tr>
<tr><td>显示</td><td><asp:CheckBox ID="cbxShowImages" runat="server" Text="图片" /> <asp:CheckBox ID="cbxShowDescription" runat="server" Text="描述" /> <asp:CheckBox ID="cbxShowRating" runat="server" Text="评级" /> <asp:CheckBox ID="cbxShowUpdated" runat="server" Text="更新时间" /></td></tr>
<tr><td>排序</td><td><asp:DropDownList ID="ddlSortOrder" runat="server" /> <asp:CheckBox ID="cbxSortAsc" runat="server" Text="升序" /></td></tr>
<tr><td>最多显示</td><td><asp:TextBox ID="tbListLimit" runat="server" Text="20" /></td></tr>
</table>
<asp:Button ID="btSave" runat="server" Text="添加" OnClick="btSave_Click" />
</form>
</asp:Content>
