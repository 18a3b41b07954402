<%@ Page Language="C#" Inherits="Braletro.WebSite.Blogger.Plugins.RenteVex.Admin.LinkCategoryEdit" MasterPageFile="~/Blogger/Admin/BloggerAdmin.master" %>
<asp:Content ContentPlaceHolderID="cphMainAdmin" runat="server">
<form id="MainForm" runat="server">
<h3>编辑链接分类</h3>
<table>
<tr><td>名称</td><td><asp:TextBox ID="tbName" runat="server" MaxLength="60" /></td></tr>
<tr><td>图标</td><td><asp:DropDownList ID="ddlIcon" runat="server" /> <img name="LinkIconPreview" alt="" style="display:none" /></td></tr>
<tr><td>显示</td><td><asp:CheckBox ID="cbxShowImages" runat="server" Text="图片" /> <asp:CheckBox ID="cbxShowDescription" runat="server" Text="描述" /> <asp:CheckBox ID="cbxShowRating" runat="server" Text="评级" /> <asp:CheckBox ID="cbxShowUpdated" runat="server" Text="更新时间" /></td></tr>
<tr><td>排序</td><td><asp:DropDownList ID="ddlSortOrder" runat="server">
<asp:ListItem Value="">默认</asp:ListItem><asp:ListItem Value="Rating">评级</asp:ListItem><asp:ListItem Value="AddTime">添加时间</asp:ListItem><asp:ListItem Value="UpdateTime">更新时间</asp:ListItem>
</asp:DropDownList> <asp:CheckBox ID="cbxSortAsc" runat="server" Text="升序" /></td></tr>
<tr><td>最多显示</td><td><asp:TextBox ID="tbListLimit" runat="server" /></td></tr>
</table>
<asp:Button ID="btSave" runat="server" Text="保存" OnClick="btSave_Click" />
</form>
</asp:Content>
