<%@ Page Language="C#" Inherits="Braletro.WebSite.Public.Admin.IPBlock" MasterPageFile="~/Admin/PublicAdmin.Master" ValidateRequest="false" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
<h3>IP访问限制</h3>
<p>每行一个IP (如 10.0.0.1, 10.0.0.1-20, 10.0.*):</p>
<asp:TextBox ID="MyHtmlEditor" runat="server" TextMode="MultiLine" Rows="15" Columns="80" /><br />
<asp:Button ID="btSave" runat="server" Text="保存" OnClick="btSave_Click" />
</asp:Content>
