<%@ Page Language="C#" Inherits="Braletro.WebSite.Blog.Admin.BloggerNotifyEdit" MasterPageFile="~/Admin/Blogger/BlogAdmin.Master" ValidateRequest="false" %>
<%@ Register TagPrefix="uc" TagName="HtmlEditor" Src="~/UserControl/HtmlEditor.ascx" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
<h3>修改后台通知</h3>
<uc:HtmlEditor ID="MyHtmlEditor" runat="server" />
<asp:Button ID="btSave" runat="server" Text="保存" OnClick="btSave_Click" />
</asp:Content>
