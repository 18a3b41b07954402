<%@ Page Language="C#" Inherits="Braletro.WebSite.Public.Admin.RegisterContractEdit" MasterPageFile="~/Admin/PublicAdmin.Master" ValidateRequest="false" %>
<%@ Register TagPrefix="uc" TagName="HtmlEditor" Src="~/UserControl/HtmlEditor.ascx" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
<h3>修改注册条款</h3>
<uc:HtmlEditor ID="MyHtmlEditor" runat="server" /><br />
<asp:Button ID="btSave" runat="server" Text="保存" OnClick="btSave_Click" />
</asp:Content>
