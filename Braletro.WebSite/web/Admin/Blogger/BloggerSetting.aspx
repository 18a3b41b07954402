<%@ Page Language="C#" Inherits="Braletro.WebSite.Blog.Admin.BloggerSetting" MasterPageFile="~/Admin/Blogger/BlogAdmin.Master" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
<h3>修改会员博客设置</h3>
<table>
<tr><td>会员ID</td><td><asp:TextBox ID="tbMemberID" runat="server" Columns="6" /></td></tr>
<tr><td>目录名</td><td><asp:TextBox ID="tbName" runat="server" /></td></tr>
<tr><td>Email</td><td><asp:TextBox ID="tbEmail" runat="server" /></td></tr>
<tr><td>状态</td><td><asp:DropDownList ID="ddlState" runat="server" /></td></tr>
<tr><td>选项</td><td><asp:CheckBox ID="cbxIsAggregated" runat="server" Text="聚合到首页" /> <asp:CheckBox ID="cbxAllowMyDomainName" runat="server" Text="允许独立域名" /></td></tr>
<tr><td>浏览数</td><td><asp:TextBox ID="tbViewCount" runat="server" Columns="6" /></td></tr>
<tr><td>日志数</td><td><asp:TextBox ID="tbPostCount" runat="server" Columns="6" /></td></tr>
<tr><td>评论数</td><td><asp:TextBox ID="tbCommentCount" runat="server" Columns="6" /></td></tr>
<tr><td>引用数</td><td><asp:TextBox ID="tbTrackbackCount" runat="server" Columns="6" /></td></tr>
</table>
<asp:Button ID="btSave" runat="server" Text="保存" OnClick="btSave_Click" />
</asp:Content>
