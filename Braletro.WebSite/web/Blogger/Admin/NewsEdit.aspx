<%@ Page Language="C#" Inherits="Braletro.WebSite.Blogger.Admin.NewsEdit" MasterPageFile="~/Blogger/Admin/BloggerAdmin.master" ValidateRequest="false" %>
<%@ Register TagPrefix="uc" TagName="HtmlEditor" Src="~/UserControl/HtmlEditor.ascx" %>
<%@ Register TagPrefix="uc" TagName="Upload" Src="~/Blogger/Admin/UserControl/Upload.ascx" %>
<asp:Content ContentPlaceHolderID="cphMainAdmin" runat="server">
<form id="MainForm" runat="server">
<h3>修改博客公告</h3>
<uc:HtmlEditor ID="MyEditor" runat="server" /><br />
<uc:Upload ID="Upload1" runat="server" /><br />
<asp:Button ID="btSave" runat="server" Text="保存" OnClick="btSave_Click" />
</form>
</asp:Content>
