<%@ Page Language="C#" Inherits="Braletro.WebSite.Public.Admin.LinkCategoryEdit" MasterPageFile="~/Admin/PublicAdmin.Master" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
<h3>编辑链接分类</h3>
<table>
<tr><td>名称</td><td><asp:TextBox ID="tbName" runat="server" MaxLength="60" /></td></tr>
<tr><td>图标</td><td><asp:DropDownList ID="ddlIcon" runat="server" /><img name="LinkIconPreview" alt="" style="display:none" /></td></tr>
<tr><td>显示图片</td><td><asp:CheckBox ID="cbxShowImages" runat="server" /></td></tr>
<tr><td>显示说明</td><td><asp:CheckBox ID="cbxShowDescription" runat="server" /></td></tr>
<tr><td>显示评价</td><td><asp:CheckBox ID="cbxShowRating" runat="server" /></td></tr>
<tr><td>显示更新时间</td><td><asp:CheckBox ID="cbxShowUpdated" runat="server" /></td></tr>
<tr><td>排序</td><td><asp:DropDownList ID="ddlSortOrder" runat="server" /> 升序 <asp:CheckBox ID="cbxSortAsc" runat="server" /></td></tr>
<tr><td>显示数量</td><td><asp:TextBox ID="tbListLimit" runat="server" /></td></tr>
</table>
<asp:Button ID="btSave" runat="server" Text="保存" OnClick="btSave_Click" />
</asp:Content>
