<%@ Page Language="C#" Inherits="Braletro.WebSite.Public.Admin.LinkEdit" MasterPageFile="~/Admin/PublicAdmin.Master" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
<h3>编辑链接</h3>
<table>
<tr><td>名称</td><td><asp:TextBox ID="tbName" runat="server" /></td></tr>
<tr><td>地址</td><td><asp:TextBox ID="tbUrl" runat="server" /></td></tr>
<tr><td>分类</td><td><asp:DropDownList ID="ddlLinkCategory" runat="server" /></td></tr>
<tr><td>说明</td><td><asp:TextBox ID="tbDescription" runat="server" /></td></tr>
<tr><td>图标</td><td><asp:DropDownList ID="ddlIcon" runat="server" /><img name="LinkIconPreview" alt="" style="display:none" /></td></tr>
<tr><td>图片地址</td><td><asp:TextBox ID="tbImage" runat="server" /></td></tr>
<tr><td>RSS地址</td><td><asp:TextBox ID="tbRssUrl" runat="server" /></td></tr>
<tr><td>评价</td><td><asp:DropDownList ID="ddlRating" runat="server" /></td></tr>
<tr><td>打开方式</td><td><asp:DropDownList ID="ddlTarget" runat="server" /></td></tr>
<tr><td>关系(rel)</td><td><input type="text" name="link_rel" value="<%= LinkEntity == null ? "" : HttpUtility.HtmlAttributeEncode(LinkEntity.Rel) %>" /></td></tr>
<tr><td>显示</td><td><asp:CheckBox ID="cbxVisible" runat="server" /></td></tr>
<tr><td>备注</td><td><asp:TextBox ID="tbNotes" runat="server" TextMode="MultiLine" Rows="4" Columns="60" /></td></tr>
</table>
<asp:Button ID="btSave" runat="server" Text="保存" OnClick="btSave_Click" />
</asp:Content>
