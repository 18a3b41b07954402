<%@ Page Language="C#" Inherits="Braletro.WebSite.Public.Member.GetPassword" MasterPageFile="~/Member/Member.master" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
<form id="GetPassword_MainForm" runat="server">
<h3>会员密码找回</h3>
<asp:Panel ID="plLoginName" runat="server">
登录名: <input type="text" name="LoginName" />
<asp:Button ID="btLoginName" runat="server" Text="下一步" OnClick="btLoginName_Click" />
</asp:Panel>
<asp:Panel ID="plQuestion" runat="server">
密码提示问题: <%= MemberData == null ? "" : HttpUtility.HtmlEncode(MemberData.Question) %><br />
答案: <input type="text" name="Answer" />
<asp:Button ID="btQuestion" runat="server" Text="下一步" OnClick="btQuestion_Click" />
</asp:Panel>
<asp:Panel ID="plChangePassowrd" runat="server">
新密码: <asp:TextBox ID="tbPassword" runat="server" TextMode="Password" /><br />
确认新密码: <asp:TextBox ID="tbPasswordEnter" runat="server" TextMode="Password" /><br />
<asp:Button ID="btChangePassowrd" runat="server" Text="修改密码" OnClick="btChangePassowrd_Click" />
</asp:Panel>
</form>
</asp:Content>
