<%@ Page Language="C#" Inherits="Braletro.WebSite.Blogger.Admin.ReferersManage" MasterPageFile="~/Blogger/Admin/BloggerAdmin.master" %>
<%@ Register TagPrefix="webdiyer" Namespace="Wuqi.Webdiyer" Assembly="AspNetPager" %>
<asp:Content ContentPlaceHolderID="cphMainAdmin" runat="server">
<form id="MainForm" runat="server">
<h3>引用管理</h3>
<table>
<tr><th>选择</th><th>来源</th><th>本地地址</th><th>次数</th><th>时间</th></tr>
<asp:Repeater ID="rpReferers" runat="server"><ItemTemplate>
<tr><td><asp:CheckBox ID="cbxSelect" runat="server" /><asp:Label ID="lbID" runat="server" Visible="false" Text='<%# Eval("ID") %>' /></td>
<td><a href="<%# HttpUtility.HtmlAttributeEncode(Eval("ReferingUrl").ToString()) %>"><%# HttpUtility.HtmlEncode(Eval("ReferingUrl").ToString()) %></a></td>
<td><%# HttpUtility.HtmlEncode(Eval("LocalUrl").ToString()) %></td><td><%# Eval("Hits") %></td><td><%# Eval("UpdateTime") %></td></tr>
</ItemTemplate></asp:Repeater>
</table>
<webdiyer:AspNetPager ID="Pager" runat="server" PageSize="20" OnPageChanged="Pager_PageChanged" />
<asp:Button ID="btDelete" runat="server" Text="删除选中" OnClick="btDelete_Click" />
<asp:Button ID="btClean" runat="server" Text="清除所有" OnClick="btClean_Click" />
</form>
</asp:Content>
