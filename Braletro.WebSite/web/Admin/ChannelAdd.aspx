<%@ Page Language="C#" Inherits="Braletro.WebSite.Public.Admin.ChannelAdd" MasterPageFile="~/Admin/PublicAdmin.Master" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
<h3>添加频道</h3>
<table>
<tr><td>名称</td><td><asp:TextBox ID="tbName" runat="server" MaxLength="20" /></td></tr>
<tr><td>显示名称</td><td><asp:TextBox ID="tbDisplayName" runat="server" MaxLength="255" /></td></tr>
<tr><td>说明</td><td><asp:TextBox ID="tbDescription" runat="server" TextMode="MultiLine" Rows="4" Columns="60" /></td></tr>
<tr><td>显示</td><td><asp:CheckBox ID="cbxVisible" runat="server" Checked="true" /></td></tr>
<tr><td>聚合</td><td><asp:CheckBox ID="cbxIsAggregated" runat="server" Checked="true" /></td></tr>
</table>
<asp:Button ID="btSave" runat="server" Text="添加" OnClick="btSave_Click" />
</asp:Content>
