<%@ Page Language="C#" Inherits="Braletro.WebSite.Public.Admin.ChannelDelete" MasterPageFile="~/Admin/PublicAdmin.Master" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
<h3>删除频道<%= ChannelEntity == null ? "" : ": " + HttpUtility.HtmlEncode(ChannelEntity.DisplayName) %></h3>
<p>将该频道的内容移动到: <asp:DropDownList ID="ddlMoveToChannel" runat="server" /></p>
<asp:Button ID="btDelete" runat="server" Text="删除" OnClick="btDelete_Click" />
</asp:Content>
