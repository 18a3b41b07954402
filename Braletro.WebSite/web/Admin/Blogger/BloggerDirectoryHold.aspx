<%@ Page Language="C#" Inherits="Braletro.WebSite.Blog.Admin.BloggerDirectoryHold" MasterPageFile="~/Admin/Blogger/BlogAdmin.Master" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
<h3>博客保留目录设置</h3>
<p>保留的目录名(不能被会员用作博客目录):</p>
<asp:TextBox ID="MyHtmlEditor" runat="server" TextMode="MultiLine" Rows="10" Columns="70" /><br />
<asp:Button ID="btSave" runat="server" Text="保存" OnClick="btSave_Click" />
</asp:Content>
