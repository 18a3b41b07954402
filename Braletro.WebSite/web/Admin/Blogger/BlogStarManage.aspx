<%@ Page Language="C#" Inherits="Braletro.WebSite.Blog.Admin.BlogStarManage" MasterPageFile="~/Admin/Blogger/BlogAdmin.Master" %>
<%@ Register TagPrefix="webdiyer" Namespace="Wuqi.Webdiyer" Assembly="AspNetPager" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
<h3>博客之星管理</h3>
<p>审核状态 <asp:DropDownList ID="ddlIsValid" runat="server" /> <asp:Button ID="btSelectData" runat="server" Text="查询" OnClick="btSelectData_Click" /></p>
<table>
<tr><th>ID</th><th>博客</th><th>图片</th><th>说明</th><th>审核</th><th>申请时间</th><th>操作</th></tr>
<asp:Repeater ID="rpBloggerList" runat="server" OnItemCreated="rpBloggerList_ItemCreated"><ItemTemplate>
<tr><td><%# MyDataRow["ID"] %></td>
<td><%# MyBlogEntity == null ? "" : "<a href=\"" + Braletro.Blog.Web.Helper.GetMyBloggerUrl(MyBlogEntity) + "\">" + HttpUtility.HtmlEncode(MyBlogEntity.Title) + " (" + HttpUtility.HtmlEncode(MyBlogEntity.Name) + ")</a>" %></td>
<td><%# HttpUtility.HtmlEncode(MyDataRow["Image"].ToString()) %></td>
<td><%# HttpUtility.HtmlEncode(MyDataRow["Notes"].ToString()) %></td>
<td><%# Convert.ToBoolean(MyDataRow["IsValid"]) ? "已审核" : "未审核" %></td>
<td><%# MyDataRow["AddTime"] %></td>
<td><a href="<%# AppUrl %>/Admin/Blogger/BlogStarEdit<%# ExtensionName %>?BlogStarID=<%# MyDataRow["ID"] %>">编辑</a>
<a href="<%# AppUrl %>/Admin/Blogger/BlogStarDelete<%# ExtensionName %>?BlogStarID=<%# MyDataRow["ID"] %>">删除</a></td></tr>
</ItemTemplate></asp:Repeater>
</table>
<webdiyer:AspNetPager ID="Pager" runat="server" PageSize="20" OnPageChanged="Pager_PageChanged" />
</asp:Content>
