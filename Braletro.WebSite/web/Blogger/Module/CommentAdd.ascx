<%@ Control Language="C#" Inherits="Braletro.WebSite.Blogger.Module.CommentAdd" %>
<table>
<tr><td>名称</td><td><asp:TextBox ID="tbAuthorName" runat="server" MaxLength="60" /> <asp:CheckBox ID="cbxIsAnonymous" runat="server" Text="匿名" /></td></tr>
<tr><td>邮箱</td><td><asp:TextBox ID="tbAuthorMail" runat="server" MaxLength="60" /></td></tr>
<tr><td>主页</td><td><asp:TextBox ID="tbAuthorUrl" runat="server" MaxLength="255" /></td></tr>
<tr><td>标题</td><td><asp:TextBox ID="tbTitle" runat="server" MaxLength="255" /></td></tr>
<tr><td>内容</td><td><asp:TextBox ID="tbBody" runat="server" TextMode="MultiLine" Rows="6" Columns="50" /></td></tr>
</table>
<asp:Button ID="btSave" runat="server" Text="发表评论" OnClick="btSave_Click" />
