<%@ Page Language="C#" Inherits="Braletro.WebSite.Blogger.Admin.Article.PostManage" MasterPageFile="~/Blogger/Admin/BloggerAdmin.master" %>
<%@ Register TagPrefix="webdiyer" Namespace="Wuqi.Webdiyer" Assembly="AspNetPager" %>
<asp:Content ContentPlaceHolderID="cphMainAdmin" runat="server">
<form id="MainForm" runat="server">
<h3>日志管理</h3>
<asp:DropDownList ID="ddlPostType" runat="server" />
<asp:DropDownList ID="ddlCategory" runat="server" />
<asp:DropDownList ID="ddlDate" runat="server" />
<asp:DropDownList ID="ddlPostState" runat="server" />
关键字 <asp:TextBox ID="tbKeyword" runat="server" />
<asp:Button ID="btSelectData" runat="server" Text="筛选" OnClick="btSelectData_Click" />
<table>
<tr><th>标题</th><th>分类</th><th>状态</th><th>时间</th><th>评论</th><th>操作</th></tr>
<asp:Repeater ID="rpArticleList" runat="server" OnItemCreated="rpArticleList_ItemCreated"><ItemTemplate>
<tr><td><a href="<%# PostPath %>/<%# PostFile %>"><%# HttpUtility.HtmlEncode(Eval("Title").ToString()) %></a></td>
<td><%# HttpUtility.HtmlEncode(CategoryName) %></td>
<td><%# Braletro.Article.Common.Dictionary.PostState.Get().ContainsKey(Convert.ToInt32(Eval("PostState"))) ? Braletro.Article.Common.Dictionary.PostState.Get()[Convert.ToInt32(Eval("PostState"))] : Eval("PostState").ToString() %></td>
<td><%# PostTime.ToString("yyyy-MM-dd HH:mm") %></td>
<td><%# Eval("CommentCount") %></td>
<td><a href="<%# MyBloggerUrl %>/Admin/Article/Post_<%# PostType %>Edit<%# ExtensionName %>?PostID=<%# Eval("ID") %>">编辑</a>
<a href="<%# MyBloggerUrl %>/Admin/Article/PostDelete<%# ExtensionName %>?PostID=<%# Eval("ID") %>">删除</a></td></tr>
</ItemTemplate></asp:Repeater>
</table>
<webdiyer:AspNetPager ID="Pager" runat="server" PageSize="20" OnPageChanged="Pager_PageChanged" />
</form>
</asp:Content>
