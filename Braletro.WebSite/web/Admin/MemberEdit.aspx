<%@ Page Language="C#" Inherits="Braletro.WebSite.Public.Admin.MemberEdit" MasterPageFile="~/Admin/PublicAdmin.Master" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
<h3>会员设置</h3>
<table>
<tr><td>登录名</td><td><asp:TextBox ID="tbLoginName" runat="server" MaxLength="50" /></td></tr>
<tr><td>显示名</td><td><asp:TextBox ID="tbDisplayName" runat="server" MaxLength="50" /></td></tr>
<tr><td>Email</td><td><asp:TextBox ID="tbEmail" runat="server" MaxLength="60" /></td></tr>
<tr><td>会员组</td><td><asp:DropDownList ID="ddlMemberGroupID" runat="server" /></td></tr>
</table>
<asp:Button ID="btSave" runat="server" Text="保存" OnClick="btSave_Click" />
</asp:Content>
