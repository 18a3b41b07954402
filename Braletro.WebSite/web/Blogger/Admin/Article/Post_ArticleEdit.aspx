<%@ Page Language="C#" Inherits="Braletro.WebSite.Blogger.Admin.Article.Post_ArticleEdit" MasterPageFile="~/Blogger/Admin/BloggerAdmin.master" ValidateRequest="false" %>
<%@ Register TagPrefix="uc" TagName="HtmlEditor" Src="~/UserControl/HtmlEditor.ascx" %>
<%@ Register TagPrefix="uc" TagName="Upload" Src="~/Blogger/Admin/UserControl/Upload.ascx" %>
<asp:Content ContentPlaceHolderID="cphMainAdmin" runat="server">
<form id="MainForm" runat="server">
<h3>编辑文章日志</h3>
<table>
<tr><td>标题</td><td><asp:TextBox ID="tbTitle" runat="server" Columns="60" /></td></tr>
<tr><td>分类</td><td><asp:DropDownList ID="ddlCategory" runat="server" /> 频道 <asp:DropDownList ID="ddlChannel" runat="server" /></td></tr>
<tr><td>内容</td><td><uc:HtmlEditor ID="MyEditor" runat="server" /><br /><uc:Upload ID="Upload1" runat="server" /></td></tr>
<tr><td>摘要</td><td><asp:TextBox ID="tbExcerpt" runat="server" TextMode="MultiLine" Rows="4" Columns="60" /></td></tr>
<tr><td>标签</td><td><asp:TextBox ID="tbTag" runat="server" Columns="60" /> (以逗号分隔)</td></tr>
<tr><td>状态</td><td><asp:RadioButtonList ID="rblPostState" runat="server" RepeatDirection="Horizontal" /></td></tr>
<tr><td>发表时间</td><td><asp:DropDownList ID="ddlPostYear" runat="server" />-<asp:DropDownList ID="ddlPostMonth" runat="server" />-<asp:DropDownList ID="ddlPostDay" runat="server" />
<asp:DropDownList ID="ddlPostHours" runat="server" />:<asp:DropDownList ID="ddlPostMinutes" runat="server" />:<asp:DropDownList ID="ddlPostSeconds" runat="server" /></td></tr>
<tr><td>选项</td><td><asp:CheckBox ID="cbxIsOriginal" runat="server" Text="原创" /> <asp:CheckBox ID="cbxLockTop" runat="server" Text="置顶" />
<asp:CheckBox ID="cbxCommentStatus" runat="server" Text="允许评论" /> <asp:CheckBox ID="cbxPingStatus" runat="server" Text="允许引用" /> <asp:CheckBox ID="cbxAutoPing" runat="server" Text="自动发送引用" /></td></tr>
<tr><td>引用地址</td><td><asp:TextBox ID="tbPingTarget" runat="server" TextMode="MultiLine" Rows="2" Columns="60" /></td></tr>
<tr><td>来源</td><td><asp:TextBox ID="tbSourceName" runat="server" /> 网址 <asp:TextBox ID="tbSourceUrl" runat="server" /></td></tr>
<tr><td>密码</td><td><asp:TextBox ID="tbPassword" runat="server" /></td></tr>
<tr><td>文件名</td><td><asp:TextBox ID="tbName" runat="server" /> (可空)</td></tr>
</table>
<asp:Button ID="btSave" runat="server" Text="保存" OnClick="btSave_Click" />
</form>
</asp:Content>
