<%@ Page Language="C#" Inherits="Braletro.WebSite.Blog.Admin.Article.ArticleSetting" MasterPageFile="~/Admin/Blogger/BlogAdmin.Master" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
<h3>修改日志属性</h3>
<% if (ArticleData != null) { %><p>日志: <%= HttpUtility.HtmlEncode(ArticleData.Title) %></p><% } %>
<table>
<tr><td>推荐</td><td><asp:CheckBox ID="cbxCommend" runat="server" Text="推荐" /> 推荐排序 <asp:TextBox ID="tbCommendOrder" runat="server" Columns="4" /></td></tr>
<tr><td>置顶</td><td><asp:TextBox ID="tbLockTop" runat="server" Columns="4" /></td></tr>
<tr><td>状态</td><td><asp:DropDownList ID="ddlState" runat="server" /></td></tr>
<tr><td>浏览数</td><td><asp:TextBox ID="tbViewCount" runat="server" Columns="6" /></td></tr>
<tr><td>评论数</td><td><asp:TextBox ID="tbCommentCount" runat="server" Columns="6" /></td></tr>
<tr><td>引用数</td><td><asp:TextBox ID="tbTrackbackCount" runat="server" Columns="6" /></td></tr>
</table>
<asp:Button ID="btSave" runat="server" Text="保存" OnClick="btSave_Click" />
</asp:Content>
