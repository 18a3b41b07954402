<%@ Page Language="C#" Inherits="Braletro.WebSite.Blog.Admin.Article.ArticleManage" MasterPageFile="~/Admin/Blogger/BlogAdmin.Master" %>
<%@ Register TagPrefix="webdiyer" Namespace="Wuqi.Webdiyer" Assembly="AspNetPager" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
<h3>博客日志管理</h3>
<table>
<tr><td>推荐</td><td><asp:DropDownList ID="ddlCommend" runat="server" /> 频道 <asp:DropDownList ID="ddlChannel" runat="server" /> 类型 <asp:DropDownList ID="ddlPostType" runat="server" /></td></tr>
<tr><td>状态</td><td><asp:DropDownList ID="ddlState" runat="server" /> <asp:CheckBox ID="cbxPostStateIn" runat="server" Text="包含更高状态" /></td></tr>
<tr><td>博客ID</td><td><asp:TextBox ID="tbBlogID" runat="server" Columns="6" /></td></tr>
<tr><td>标签</td><td><asp:TextBox ID="tbTag" runat="server" /></td></tr>
<tr><td>关键字</td><td><asp:TextBox ID="tbKeyword" runat="server" /></td></tr>
<tr><td>发表</td><td><asp:TextBox ID="tbPostTimeDay" runat="server" Columns="4" /> 天
<asp:DropDownList ID="ddlPostTime" runat="server"><asp:ListItem Value="1" Text="以前" /><asp:ListItem Value="2" Text="以内" /></asp:DropDownList></td></tr>
<tr><td>添加</td><td><asp:TextBox ID="tbAddTimeDay" runat="server" Columns="4" /> 天
<asp:DropDownList ID="ddlAddTime" runat="server"><asp:ListItem Value="1" Text="以前" /><asp:ListItem Value="2" Text="以内" /></asp:DropDownList></td></tr>
<tr><td>更新</td><td><asp:TextBox ID="tbUpdateTimeDay" runat="server" Columns="4" /> 天
<asp:DropDownList ID="ddlUpdateTime" runat="server"><asp:ListItem Value="1" Text="以前" /><asp:ListItem Value="2" Text="以内" /></asp:DropDownList></td></tr>
</table>
<asp:Button ID="btSelectData" runat="server" Text="查询" OnClick="btSelectData_Click" />
<table>
<tr><th>ID</th><th>标题</th><th>博客</th><th>频道</th><th>状态</th><th>推荐</th><th>置顶</th><th>浏览/评论</th><th>发表时间</th><th>操作</th></tr>
<asp:Repeater ID="rpArticleList" runat="server" OnItemCreated="rpArticleList_ItemCreated"><ItemTemplate>
<tr><td><%# MyDataRow["ID"] %></td>
<td><a href="<%# NowArticlePath %>/<%# NowArticleFile %>"><%# HttpUtility.HtmlEncode(MyDataRow["Title"].ToString()) %></a></td>
<td><%# MyBlogData == null ? "" : HttpUtility.HtmlEncode(MyBlogData.Title) %></td>
<td><%# MyChannel == null ? "" : HttpUtility.HtmlEncode(MyChannel.DisplayName) %></td>
<td><%# StateText %></td>
<td><%# MyDataRow["Commend"].ToString() == "2" ? "推荐" : "" %></td>
<td><%# MyDataRow["LockTop"] %></td>
<td><%# MyDataRow["ViewCount"] %>/<%# MyDataRow["CommentCount"] %></td>
<td><%# MyDataRow["PostTime"] %></td>
<td><a href="<%# AppUrl %>/Admin/Blogger/Article/ArticleSetting<%# ExtensionName %>?ArticleID=<%# MyDataRow["ID"] %>">设置</a>
<a href="<%# AppUrl %>/Admin/Blogger/Article/ArticleDelete<%# ExtensionName %>?ArticleID=<%# MyDataRow["ID"] %>">删除</a></td></tr>
</ItemTemplate></asp:Repeater>
</table>
<webdiyer:AspNetPager ID="Pager" runat="server" PageSize="20" OnPageChanged="Pager_PageChanged" />
</asp:Content>
