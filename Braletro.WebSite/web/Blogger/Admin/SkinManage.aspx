<%@ Page Language="C#" Inherits="Braletro.WebSite.Blogger.Admin.SkinManage" MasterPageFile="~/Blogger/Admin/BloggerAdmin.master" %>
<%@ Register TagPrefix="webdiyer" Namespace="Wuqi.Webdiyer" Assembly="AspNetPager" %>
<asp:Content ContentPlaceHolderID="cphMainAdmin" runat="server">
<form id="MainForm" runat="server">
<h3>皮肤设置</h3>
<p>当前皮肤: <%= HttpUtility.HtmlEncode(MyBlogData.SkinPath) %></p>
<table>
<tr><th>皮肤</th><th>说明</th><th>作者</th><th>操作</th></tr>
<asp:Repeater ID="rpSkins" runat="server"><ItemTemplate>
<tr><td><%# HttpUtility.HtmlEncode(Eval("SkinName").ToString()) %></td><td><%# HttpUtility.HtmlEncode(Eval("Description").ToString()) %></td>
<td><%# HttpUtility.HtmlEncode(Eval("AuthorName").ToString()) %></td>
<td><a href="<%# MyBloggerUrl %>/Admin/SkinManage<%# ExtensionName %>?Action=UseSkin&amp;SkinPath=<%# HttpUtility.UrlEncode(Eval("SkinPath").ToString()) %>">使用</a></td></tr>
</ItemTemplate></asp:Repeater>
</table>
<webdiyer:AspNetPager ID="Pager" runat="server" PageSize="20" OnPageChanged="Pager_PageChanged" />
<h4>自定义CSS</h4>
<asp:TextBox ID="tbSecondaryCss" runat="server" TextMode="MultiLine" Rows="10" Columns="70" /><br />
<asp:Button ID="btSave" runat="server" Text="保存CSS" OnClick="btSave_Click" />
</form>
</asp:Content>
