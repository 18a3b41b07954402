<%@ Page Language="C#" Inherits="Braletro.WebSite.Blog.Admin.SitePlacardEdit" MasterPageFile="~/Admin/Blogger/BlogAdmin.Master" ValidateRequest="false" %>
<%@ Register TagPrefix="uc" TagName="HtmlEditor" Src="~/UserControl/HtmlEditor.ascx" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
<h3>修改系统公告</h3>
<uc:HtmlEditor ID="MyHtmlEditor" runat="server" />
<asp:Button ID="btSave" runat="server" Text="保存" OnClick="btSave_Click" />
</asp:Content>
