<%@ Page Language="C#" Inherits="Braletro.WebSite.Blog.Admin.BlogStarEdit" MasterPageFile="~/Admin/Blogger/BlogAdmin.Master" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
<h3>修改博客之星的申请资料</h3>
<% if (MyBlogEntity != null) { %><p>博客: <%= HttpUtility.HtmlEncode(MyBlogEntity.Title) %> (<%= HttpUtility.HtmlEncode(MyBlogEntity.Name) %>)</p><% } %>
<table>
<tr><td>图片</td><td><asp:TextBox ID="tbImage" runat="server" Columns="60" /></td></tr>
<tr><td>说明</td><td><asp:TextBox ID="tbNotes" runat="server" TextMode="MultiLine" Rows="5" Columns="60" /></td></tr>
<tr><td>审核</td><td><asp:CheckBox ID="cbxIsValid" runat="server" Text="通过审核" /></td></tr>
</table>
<asp:Button ID="btSave" runat="server" Text="保存" OnClick="btSave_Click" />
</asp:Content>
