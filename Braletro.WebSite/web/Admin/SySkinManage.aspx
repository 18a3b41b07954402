<%@ Page Language="C#" Inherits="Braletro.WebSite.Blog.Admin.SySkinManage" MasterPageFile="~/Admin/Blogger/BlogAdmin.Master" %>
<%@ Register TagPrefix="webdiyer" Namespace="Wuqi.Webdiyer" Assembly="AspNetPager" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
<h3>系统皮肤设置</h3>
<p>当前系统皮肤: <%= HttpUtility.HtmlEncode(Config["SySkin"]) %></p>
<table>
<tr><th>皮肤</th><th>目录</th><th>说明</th><th>作者</th><th>操作</th></tr>
<asp:Repeater ID="rpSkins" runat="server"><ItemTemplate>
<tr><td><%# HttpUtility.HtmlEncode(Eval("SkinName").ToString()) %></td><td><%# HttpUtility.HtmlEncode(Eval("SkinPath").ToString()) %></td>
<td><%# HttpUtility.HtmlEncode(Eval("Description").ToString()) %></td><td><%# HttpUtility.HtmlEncode(Eval("AuthorName").ToString()) %></td>
<td><a href="<%# AppUrl %>/Admin/SySkinManage<%# ExtensionName %>?Action=UseSkin&amp;SkinPath=<%# HttpUtility.UrlEncode(Eval("SkinPath").ToString()) %>">使用</a></td></tr>
</ItemTemplate></asp:Repeater>
</table>
<webdiyer:AspNetPager ID="Pager" runat="server" PageSize="20" OnPageChanged="Pager_PageChanged" />
</asp:Content>
