<%@ Page Language="C#" Inherits="Braletro.WebSite.Blog.Admin.BloggerManage" MasterPageFile="~/Admin/Blogger/BlogAdmin.Master" %>
<%@ Register TagPrefix="webdiyer" Namespace="Wuqi.Webdiyer" Assembly="AspNetPager" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
<h3>会员博客管理</h3>
<table>
<tr><td>频道</td><td><asp:DropDownList ID="ddlChannel" runat="server" /> 状态 <asp:DropDownList ID="ddlState" runat="server" /></td></tr>
<tr><td>目录名</td><td><asp:TextBox ID="tbName" runat="server" /> <asp:CheckBox ID="cbxIsFullName" runat="server" Text="完全匹配" /></td></tr>
<tr><td>标题</td><td><asp:TextBox ID="tbTitle" runat="server" /> <asp:CheckBox ID="cbxIsFullTitle" runat="server" Text="完全匹配" /></td></tr>
<tr><td>开通</td><td><asp:TextBox ID="tbAddTimeDay" runat="server" Columns="4" /> 天
<asp:DropDownList ID="ddlAddTime" runat="server"><asp:ListItem Value="1" Text="以前" /><asp:ListItem Value="2" Text="以内" /></asp:DropDownList></td></tr>
</table>
<asp:Button ID="btSelectData" runat="server" Text="查询" OnClick="btSelectData_Click" />
<table>
<tr><th>ID</th><th>目录名</th><th>标题</th><th>会员</th><th>频道</th><th>状态</th><th>日志数</th><th>开通时间</th><th>操作</th></tr>
<asp:Repeater ID="rpBloggerList" runat="server" OnItemCreated="rpBloggerList_ItemCreated"><ItemTemplate>
<tr><td><%# MyDataRow["ID"] %></td>
<td><a href="<%# Braletro.Blog.Web.Helper.GetMyBloggerUrl(Convert.ToBoolean(MyDataRow["AllowMyDomainName"]), MyDataRow["Name"].ToString()) %>"><%# HttpUtility.HtmlEncode(MyDataRow["Name"].ToString()) %></a></td>
<td><%# HttpUtility.HtmlEncode(MyDataRow["Title"].ToString()) %></td>
<td><%# OwnerMember == null ? "" : HttpUtility.HtmlEncode(OwnerMember.LoginName) %></td>
<td><%# MyChannel == null ? "" : HttpUtility.HtmlEncode(MyChannel.DisplayName) %></td>
<td><%# StateText %></td>
<td><%# MyDataRow["PostCount"] %></td>
<td><%# MyDataRow["AddTime"] %></td>
<td><a href="<%# AppUrl %>/Admin/Blogger/BloggerSetting<%# ExtensionName %>?BloggerID=<%# MyDataRow["ID"] %>">设置</a>
<a href="<%# AppUrl %>/Admin/Blogger/BloggerDelete<%# ExtensionName %>?BloggerID=<%# MyDataRow["ID"] %>">删除</a></td></tr>
</ItemTemplate></asp:Repeater>
</table>
<webdiyer:AspNetPager ID="Pager" runat="server" PageSize="20" OnPageChanged="Pager_PageChanged" />
</asp:Content>
