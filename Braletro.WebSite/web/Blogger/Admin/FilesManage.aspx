<%@ Page Language="C#" Inherits="Braletro.WebSite.Blogger.Admin.FilesManage" MasterPageFile="~/Blogger/Admin/BloggerAdmin.master" %>
<asp:Content ContentPlaceHolderID="cphMainAdmin" runat="server">
<h3>文件管理</h3>
</asp:Content>
