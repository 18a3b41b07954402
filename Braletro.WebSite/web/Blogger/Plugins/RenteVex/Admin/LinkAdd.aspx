<%@ Page Language="C#" Inherits="Braletro.WebSite.Blogger.Plugins.RenteVex.Admin.LinkAdd" MasterPageFile="~/Blogger/Admin/BloggerAdmin.master" %>
<asp:Content ContentPlaceHolderID="cphMainAdmin" runat="server">
<form id="MainForm" runat="server">
<h3><%= MyTitle %></h3>
<table>
<tr><td>名称</td><td><asp:TextBox ID="tbName" runat="server" MaxLength="120" /></td></tr>
<tr><td>网址</td><td><asp:TextBox ID="tbUrl" runat="server" MaxLength="255" Text="http://" /></td></tr>
<tr><td>分类</td><td><asp:DropDownList ID="ddlLinkCategory" runat="server" /></td></tr>
<tr><td>描述</td><td><asp:TextBox ID="tbDescription" runat="server" MaxLength="255" /></td></tr>
<tr><td>图标</td><td><asp:DropDownList ID="ddlIcon" runat="server" /> <img name="LinkIconPreview" alt="" style="display:none" /></td></tr>
<tr><td>图片地址</td><td><asp:TextBox ID="tbImage" runat="server" MaxLength="255" /></td></tr>
<tr><td>RSS地址</td><td><asp:TextBox ID="tbRssUrl" runat="server" MaxLength="255" /></td></tr>
<tr><td>评级</td><td><asp:DropDownList ID="ddlRating" runat="server" /></td></tr>
<tr><td>打开方式</td><td><asp:DropDownList ID="ddlTarget" runat="server" /></td></tr>
<tr><td>关系 (rel, 空格分隔)</td><td><input type="text" name="link_rel" /></td></tr>
<tr><td>显示</td><td><asp:CheckBox ID="cbxVisible" runat="server" Checked="true" Text="可见" /></td></tr>
<tr><td>备注</td><td><asp:TextBox ID="tbNotes" runat="server" TextMode="MultiLine" Rows="4" Columns="50" /></td></tr>
</table>
<asp:Button ID="btSave" runat="server" Text="添加" OnClick="btSave_Click" />
</form>
</asp:Content>
