<%@ Page Language="C#" Inherits="Braletro.WebSite.Public.Admin.ChannelEdit" MasterPageFile="~/Admin/PublicAdmin.Master" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
<h3>修改频道</h3>
<table>
<tr><td>名称</td><td><asp:TextBox ID="tbName" runat="server" MaxLength="20" /></td></tr>
<tr><td>显示名称</td><td><asp:TextBox ID="tbDisplayName" runat="server" MaxLength="255" /></td></tr>
<tr><td>说明</td><td><asp:TextBox ID="tbDescription" runat="server" TextMode="MultiLine" Rows="4" Columns="60" /></td></tr>
<tr><td>显示</td><td><asp:CheckBox ID="cbxVisible" runat="server" /></td></tr>
<tr><td>聚合</td><td><asp:CheckBox ID="cbxIsAggregated" runat="server" /></td></tr>
<tr><td>排序</td><td><asp:TextBox ID="tbOrder" runat="server" /></td></tr>
</table>
<asp:Button ID="btSave" runat="server" Text="保存" OnClick="btSave_Click" />
</asp:Content>
