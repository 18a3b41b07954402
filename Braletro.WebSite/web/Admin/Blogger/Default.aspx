<%@ Page Language="C#" Inherits="Braletro.WebSite.Blog.Admin.Default" MasterPageFile="~/Admin/Blogger/BlogAdmin.Master" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
<h3>博客管理首页</h3>
<p>管理员: <%= HttpUtility.HtmlEncode(AdminMember.LoginName) %></p>
</asp:Content>
