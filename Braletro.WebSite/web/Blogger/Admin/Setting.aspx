<%@ Page Language="C#" Inherits="Braletro.WebSite.Blogger.Admin.Setting" MasterPageFile="~/Blogger/Admin/BloggerAdmin.master" %>
<asp:Content ContentPlaceHolderID="cphMainAdmin" runat="server">
<form id="MainForm" runat="server">
<h3>博客设置</h3>
<table>
<tr><td>博客标题</td><td><asp:TextBox ID="tbTitle" runat="server" Columns="50" /></td></tr>
<tr><td>副标题</td><td><asp:TextBox ID="tbSubTitle" runat="server" Columns="50" /></td></tr>
<tr><td>语言</td><td><asp:DropDownList ID="ddlLang" runat="server" /></td></tr>
<tr><td>频道</td><td><asp:DropDownList ID="ddlChannel" runat="server" /></td></tr>
<tr><td>时区</td><td><asp:DropDownList ID="ddlTimeOffset" runat="server"><asp:ListItem Value="-12" Text="GMT-12" /><asp:ListItem Value="-11" Text="GMT-11" /><asp:ListItem Value="-10" Text="GMT-10" /><asp:ListItem Value="-9" Text="GMT-9" /><asp:ListItem Value="-8" Text="GMT-8" /><asp:ListItem Value="-7" Text="GMT-7" /><asp:ListItem Value="-6" Text="GMT-6" /><asp:ListItem Value="-5" Text="GMT-5" /><asp:ListItem Value="-4" Text="GMT-4" /><asp:ListItem Value="-3" Text="GMT-3" /><asp:ListItem Value="-2" Text="GMT-2" /><asp:ListItem Value="-1" Text="GMT-1" /><asp:ListItem Value="0" Text="GMT+0" /><asp:ListItem Value="1" Text="GMT+1" /><asp:ListItem Value="2" Text="GMT+2" /><asp:ListItem Value="3" Text="GMT+3" /><asp:ListItem Value="4" Text="GMT+4" /><asp:ListItem Value="5" Text="GMT+5" /><asp:ListItem Value="6" Text="GMT+6" /><asp:ListItem Value="7" Text="GMT+7" /><asp:ListItem Value="8" Text="GMT+8" /><asp:ListItem Value="9" Text="GMT+9" /><asp:ListItem Value="10" Text="GMT+10" /><asp:ListItem Value="11" Text="GMT+11" /><asp:ListItem Value="12" Text="GMT+12" /></asp:DropDownList></td></tr>
<tr><td>日期格式</td><td><asp:DropDownList ID="ddlDateFormat" runat="server" /> 时间格式 <asp:DropDownList ID="ddlTimeFormat" runat="server" /></td></tr>
<tr><td>每周第一天</td><td><asp:DropDownList ID="ddlStartOfWeek" runat="server"><asp:ListItem Value="1" Text="星期日" /><asp:ListItem Value="2" Text="星期一" /><asp:ListItem Value="3" Text="星期二" /><asp:ListItem Value="4" Text="星期三" /><asp:ListItem Value="5" Text="星期四" /><asp:ListItem Value="6" Text="星期五" /><asp:ListItem Value="7" Text="星期六" /></asp:DropDownList></td></tr>
<tr><td>编辑器</td><td><asp:DropDownList ID="ddlEditor" runat="server" /></td></tr>
<tr><td>默认分类</td><td><asp:DropDownList ID="ddlDefaultCategory" runat="server" /></td></tr>
<tr><td>每页日志数</td><td><asp:TextBox ID="tbPostPerPage" runat="server" Columns="5" /> RSS条数 <asp:TextBox ID="tbPostPerRss" runat="server" Columns="5" />
RSS输出 <asp:DropDownList ID="ddlRssUseExcerpt" runat="server"><asp:ListItem Value="0" Text="全文" /><asp:ListItem Value="1" Text="摘要" /></asp:DropDownList></td></tr>
<tr><td>日志选项</td><td><asp:CheckBox ID="cbxAutoFix" runat="server" Text="自动修正HTML" /> <asp:CheckBox ID="cbxAutoPingback" runat="server" Text="自动Pingback" /> <asp:CheckBox ID="cbxAllowPingback" runat="server" Text="允许Pingback" /></td></tr>
<tr><td>评论选项</td><td><asp:CheckBox ID="cbxCommentState" runat="server" Text="允许评论" /> <asp:CheckBox ID="cbxCommentReg" runat="server" Text="须登录评论" />
<asp:CheckBox ID="cbxCommentNotify" runat="server" Text="评论通知" /> <asp:CheckBox ID="cbxModerationNotify" runat="server" Text="待审通知" />
<asp:CheckBox ID="cbxCommentModeration" runat="server" Text="评论须审核" /> <asp:CheckBox ID="cbxRequireNameEmail" runat="server" Text="须填名字和邮箱" />
<asp:CheckBox ID="cbxAllowOnceComment" runat="server" Text="审核过的作者免审" /> <asp:CheckBox ID="cbxProxyCheck" runat="server" Text="代理检查" /></td></tr>
<tr><td>评论</td><td>每页 <asp:TextBox ID="tbCommentPerPage" runat="server" Columns="5" /> 最多字数 <asp:TextBox ID="tbCommentMaxWord" runat="server" Columns="5" />
间隔秒数 <asp:TextBox ID="tbCommentTimeSpan" runat="server" Columns="5" /> 最多链接 <asp:TextBox ID="tbCommentMaxLinks" runat="server" Columns="5" /></td></tr>
<tr><td>评论UBB</td><td><asp:CheckBox ID="cbxUBB_Link" runat="server" Text="链接" /> <asp:CheckBox ID="cbxUBB_Base" runat="server" Text="基本" /> <asp:CheckBox ID="cbxUBB_FontSize" runat="server" Text="字号" />
<asp:CheckBox ID="cbxUBB_Smilies" runat="server" Text="表情" /> <asp:CheckBox ID="cbxUBB_Image" runat="server" Text="图片" /> <asp:CheckBox ID="cbxUBB_Code" runat="server" Text="代码" />
<asp:CheckBox ID="cbxUBB_Flash" runat="server" Text="Flash" /> <asp:CheckBox ID="cbxUBB_Media" runat="server" Text="媒体" /> <asp:CheckBox ID="cbxUBB_Plugins" runat="server" Text="插件" /></td></tr>
<tr><td>审核关键字</td><td><asp:TextBox ID="tbModerationKeys" runat="server" TextMode="MultiLine" Rows="3" Columns="50" /></td></tr>
<tr><td>禁止关键字</td><td><asp:TextBox ID="tbBlacklistKeys" runat="server" TextMode="MultiLine" Rows="3" Columns="50" /></td></tr>
</table>
<asp:Button ID="btSave" runat="server" Text="保存" OnClick="btSave_Click" />
</form>
</asp:Content>
