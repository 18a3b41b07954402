<%@ Control Language="C#" Inherits="Braletro.WebSite.Global.Admin.UserControl.SysType" %>
<div>系统:
<asp:Repeater ID="rpSysType" runat="server"><ItemTemplate>
<a href="<%# Braletro.Common.AppSetting.AppUrl %>/Admin<%# Eval("Name").ToString() == "Public" ? "" : "/Blogger" %>/Default<%# Braletro.Common.AppSetting.ExtensionName %>"><%# Eval("Name").ToString() == "Public" ? "公共框架" : Eval("Name").ToString() == "Blog" ? "博客" : Eval("Name") %></a> |
</ItemTemplate></asp:Repeater>
<a href="<%= Braletro.Common.AppSetting.AppUrl %>/Admin/GlobalDefault<%= Braletro.Common.AppSetting.ExtensionName %>">全局</a>
</div>
