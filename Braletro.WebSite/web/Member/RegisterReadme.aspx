<%@ Page Language="C#" Inherits="Braletro.WebSite.Public.Member.RegisterReadme" MasterPageFile="~/Member/Member.master" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
<form id="Register_MainForm" runat="server">
<h3>注册必读</h3>
<asp:Panel ID="plContract" runat="server"><%= Config["RegisterContract"] %></asp:Panel>
<asp:Button ID="btRegister" runat="server" Text="我同意，继续注册" OnClick="btRegister_Click" />
</form>
</asp:Content>
