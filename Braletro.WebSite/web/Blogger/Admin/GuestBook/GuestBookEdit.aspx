<%@ Page Language="C#" Inherits="Braletro.WebSite.Blogger.Admin.GuestBook.GuestBookEdit" MasterPageFile="~/Blogger/Admin/BloggerAdmin.master" %>
<asp:Content ContentPlaceHolderID="cphMainAdmin" runat="server">
<form id="MainForm" runat="server">
<h3>编辑留言</h3>
<table>
<tr><td>标题</td><td><asp:TextBox ID="tbTitle" runat="server" Columns="50" /></td></tr>
<tr><td>内容</td><td><asp:TextBox ID="tbBody" runat="server" TextMode="MultiLine" Rows="8" Columns="60" /></td></tr>
<tr><td></td><td><asp:CheckBox ID="cbxPrivate" runat="server" Text="悄悄话" /></td></tr>
</table>
<asp:Button ID="btSave" runat="server" Text="保存" OnClick="btSave_Click" />
</form>
</asp:Content>
