<%@ Page Language="C#" Inherits="Braletro.WebSite.Blogger.PasswordCheck" MasterPageFile="~/Blogger/Blogger.master" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
<form id="MyForm" runat="server">
<h3>请输入访问密码</h3>
<asp:TextBox ID="tbPassword" runat="server" TextMode="Password" />
<asp:Button ID="btCheck" runat="server" Text="确定" OnClick="btCheck_Click" />
</form>
</asp:Content>
