<%@ Page Language="C#" Inherits="Braletro.WebSite.Public.Admin.LinkCategoryManage" MasterPageFile="~/Admin/PublicAdmin.Master" %>
<%@ Register TagPrefix="webdiyer" Namespace="Wuqi.Webdiyer" Assembly="AspNetPager" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
<h3>链接分类管理</h3>
<table>
<tr><th>ID</th><th>名称</th><th>排序</th><th>显示数量</th><th>操作</th></tr>
<asp:Repeater ID="rpLinkCategory" runat="server"><ItemTemplate>
<tr><td><%# Eval("ID") %></td><td><%# HttpUtility.HtmlEncode(Eval("Name").ToString()) %></td><td><%# Eval("SortOrder") %></td><td><%# Eval("ListLimit") %></td>
<td><a href="<%# AppUrl %>/Admin/Link/LinkManage<%# ExtensionName %>?CategoryID=<%# Eval("ID") %>">链接</a>
<a href="<%# AppUrl %>/Admin/LinkAdd<%# ExtensionName %>?CategoryID=<%# Eval("ID") %>">添加链接</a>
<a href="<%# AppUrl %>/Admin/LinkCategoryEdit<%# ExtensionName %>?CategoryID=<%# Eval("ID") %>">编辑</a>
<a href="<%# AppUrl %>/Admin/Link/LinkCategoryManage<%# ExtensionName %>?Action=Delete&amp;CategoryID=<%# Eval("ID") %>&amp;Token=<%# DeleteToken %>" onclick="return confirm('确定删除该分类?');">删除</a></td></tr>
</ItemTemplate></asp:Repeater>
</table>
<webdiyer:AspNetPager ID="Pager" runat="server" PageSize="20" OnPageChanged="Pager_PageChanged" />
<h4>添加链接分类</h4>
<table>
<tr><td>名称</td><td><asp:TextBox ID="tbName" runat="server" MaxLength="60" /></td></tr>
<tr><td>图标</td><td><asp:DropDownList ID="ddlIcon" runat="server" /><img name="LinkIconPreview" alt="" style="display:none" /></td></tr>
<tr><td>显示图片</td><td><asp:CheckBox ID="cbxShowImages" runat="server" /></td></tr>
<tr><td>显示说明</td><td><asp:CheckBox ID="cbxShowDescription" runat="server" /></td></tr>
<tr><td>显示评价</td><td><asp:CheckBox ID="cbxShowRating" runat="server" /></td></tr>
<tr><td>显示更新时间</td><td><asp:CheckBox ID="cbxShowUpdated" runat="server" /></td></tr>
<tr><td>排序</td><td><asp:DropDownList ID="ddlSortOrder" runat="server" /> 升序 <asp:CheckBox ID="cbxSortAsc" runat="server" /></td></tr>
<tr><td>显示数量</td><td><asp:TextBox ID="tbListLimit" runat="server" Text="10" /></td></tr>
</table>
<asp:Button ID="btSave" runat="server" Text="添加" OnClick="btSave_Click" />
</asp:Content>
