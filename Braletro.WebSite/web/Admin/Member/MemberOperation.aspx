<%@ Page Language="C#" Inherits="Braletro.WebSite.Public.Admin.MemberOperation" MasterPageFile="~/Admin/PublicAdmin.Master" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
<h3><%= MyTitle %></h3>
<p>确定对以下选中的会员执行: <%= HttpUtility.HtmlEncode(ActionText) %>?</p>
<table>
<tr><th>选择</th><th>ID</th><th>登录名</th><th>显示名</th><th>会员组</th></tr>
<asp:Repeater ID="rpMemberList" runat="server" OnItemCreated="rpMemberList_ItemCreated"><ItemTemplate>
<tr><td><asp:CheckBox ID="cbxSelect" runat="server" Checked="true" /><asp:Label ID="lbID" runat="server" Visible="false" Text='<%# Eval("ID") %>' /></td>
<td><%# Eval("ID") %></td><td><%# HttpUtility.HtmlEncode(Eval("LoginName").ToString()) %></td><td><%# HttpUtility.HtmlEncode(Eval("DisplayName").ToString()) %></td>
<td><%# MyMemberGroup == null ? "" : HttpUtility.HtmlEncode(MyMemberGroup.Name) %></td></tr>
</ItemTemplate></asp:Repeater>
</table>
<asp:Button ID="btEnter" runat="server" Text="确定" OnClick="btEnter_Click" />
</asp:Content>
