<%@ Page Language="C#" Inherits="Braletro.WebSite.Public.Admin.LinkManage" MasterPageFile="~/Admin/PublicAdmin.Master" %>
<%@ Register TagPrefix="webdiyer" Namespace="Wuqi.Webdiyer" Assembly="AspNetPager" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
<h3>链接管理</h3>
<p>分类 <asp:DropDownList ID="ddlLinkCategory" runat="server" /> <asp:Button ID="btSelectData" runat="server" Text="查看" OnClick="btSelectData_Click" />
<a href="<%= AppUrl %>/Admin/LinkAdd<%= ExtensionName %>">添加链接</a></p>
<table>
<tr><th>选择</th><th>名称</th><th>地址</th><th>分类</th><th>显示</th><th>操作</th></tr>
<asp:Repeater ID="rpLink" runat="server" OnItemCreated="rpLink_ItemCreated"><ItemTemplate>
<tr><td><asp:CheckBox ID="cbxSelect" runat="server" /><asp:Label ID="lbID" runat="server" Visible="false" Text='<%# Eval("ID") %>' /></td>
<td><%# HttpUtility.HtmlEncode(Eval("Name").ToString()) %></td><td><%# HttpUtility.HtmlEncode(Eval("Url").ToString()) %></td>
<td><%# MyCategoryData == null ? "" : HttpUtility.HtmlEncode(MyCategoryData.Name) %></td><td><%# Eval("Visible") %></td>
<td><a href="<%# AppUrl %>/Admin/LinkEdit<%# ExtensionName %>?LinkID=<%# Eval("ID") %>">编辑</a></td></tr>
</ItemTemplate></asp:Repeater>
</table>
<webdiyer:AspNetPager ID="Pager" runat="server" PageSize="20" OnPageChanged="Pager_PageChanged" />
<asp:Button ID="btDelete" runat="server" Text="删除选中" OnClick="btDelete_Click" />
</asp:Content>
