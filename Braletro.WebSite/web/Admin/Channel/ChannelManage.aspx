<%@ Page Language="C#" Inherits="Braletro.WebSite.Public.Admin.ChannelManage" MasterPageFile="~/Admin/PublicAdmin.Master" %>
<%@ Register TagPrefix="webdiyer" Namespace="Wuqi.Webdiyer" Assembly="AspNetPager" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
<h3>频道管理</h3>
<p><a href="<%= AppUrl %>/Admin/ChannelAdd<%= ExtensionName %>">添加频道</a></p>
<table>
<tr><th>ID</th><th>名称</th><th>显示名称</th><th>显示</th><th>聚合</th><th>排序</th><th>操作</th></tr>
<asp:Repeater ID="rpChannelList" runat="server" OnItemCreated="rpChannelList_ItemCreated"><ItemTemplate>
<tr><td><%# Eval("ID") %></td><td><%# HttpUtility.HtmlEncode(Eval("Name").ToString()) %></td><td><%# HttpUtility.HtmlEncode(Eval("DisplayName").ToString()) %></td>
<td><%# Eval("Visible") %></td><td><%# Eval("IsAggregated") %></td><td><%# Eval("Order") %></td>
<td><a href="<%# AppUrl %>/Admin/ChannelEdit<%# ExtensionName %>?ChannelID=<%# Eval("ID") %>">修改</a>
<a href="<%# AppUrl %>/Admin/ChannelDelete<%# ExtensionName %>?ChannelID=<%# Eval("ID") %>">删除</a></td></tr>
</ItemTemplate></asp:Repeater>
</table>
<webdiyer:AspNetPager ID="Pager" runat="server" PageSize="20" OnPageChanged="Pager_PageChanged" />
</asp:Content>
