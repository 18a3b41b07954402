<%@ Page Language="C#" Inherits="Braletro.WebSite.Blogger.Admin.PutinforBlogStar" MasterPageFile="~/Blogger/Admin/BloggerAdmin.master" %>
<asp:Content ContentPlaceHolderID="cphMainAdmin" runat="server">
<form id="MainForm" runat="server">
<h3>参加博客之星</h3>
<asp:PlaceHolder ID="phPutinfor" runat="server">
<table>
<tr><td>图片地址</td><td><asp:TextBox ID="tbImage" runat="server" Columns="50" /></td></tr>
<tr><td>自我介绍</td><td><asp:TextBox ID="tbNote" runat="server" TextMode="MultiLine" Rows="5" Columns="50" /></td></tr>
</table>
<asp:Button ID="btEnter" runat="server" Text="申请" OnClick="btEnter_Click" />
</asp:PlaceHolder>
<asp:PlaceHolder ID="phNotIsValid" runat="server"><p>您的申请已提交, 正在等待审核.</p></asp:PlaceHolder>
<asp:PlaceHolder ID="phIsValid" runat="server" Visible="false"><p>您已经是博客之星.</p></asp:PlaceHolder>
</form>
</asp:Content>
