<%@ Page Language="C#" Inherits="Braletro.WebSite.Public.Admin.RegWordEdit" MasterPageFile="~/Admin/PublicAdmin.Master" ValidateRequest="false" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
<h3>注册过滤字符设置 (禁止注册的名称)</h3>
<p>每行一个:</p>
<asp:TextBox ID="MyHtmlEditor" runat="server" TextMode="MultiLine" Rows="15" Columns="80" /><br />
<asp:Button ID="btSave" runat="server" Text="保存" OnClick="btSave_Click" />
</asp:Content>
