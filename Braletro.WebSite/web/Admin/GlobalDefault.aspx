<%@ Page Language="C#" Inherits="Braletro.WebSite.Admin.GlobalDefault" MasterPageFile="~/Admin/PublicAdmin.Master" %>
<%@ Register TagPrefix="uc" TagName="SysType" Src="~/Global/Admin/UserControl/SysType.ascx" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
<h3>全局管理首页</h3>
<uc:SysType ID="SysType1" runat="server" />
<p>管理员: <%= HttpUtility.HtmlEncode(AdminMember.LoginName) %></p>
<p>缓存级别: <%= CacheLevelText %></p>
<p>索引缓存级别: <%= IndexCacheLevelText %></p>
</asp:Content>
