<%@ Page Language="C#" Inherits="Braletro.WebSite.Public.Admin.GroupDelete" MasterPageFile="~/Admin/PublicAdmin.Master" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
<h3>删除会员组<%= GroupEntity == null ? "" : ": " + HttpUtility.HtmlEncode(GroupEntity.Name) %></h3>
<p>将该组的会员移动到: <asp:DropDownList ID="ddlMoveToGroupID" runat="server" /></p>
<asp:Button ID="btDelete" runat="server" Text="删除" OnClick="btDelete_Click" />
</asp:Content>
