<%@ Page Language="C#" Inherits="Braletro.WebSite.Public.Admin.Setting" MasterPageFile="~/Admin/PublicAdmin.Master" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
<h3>系统设置</h3>
<table>
<tr><th colspan="2">站点</th></tr>
<tr><td>站点名称</td><td><asp:TextBox ID="tbSiteName" runat="server" /></td></tr>
<tr><td>站点地址</td><td><asp:TextBox ID="tbSiteUrl" runat="server" /></td></tr>
<tr><td>系统名称</td><td><asp:TextBox ID="tbSystemName" runat="server" /></td></tr>
<tr><td>管理员邮箱</td><td><asp:TextBox ID="tbAdminMail" runat="server" /></td></tr>
<tr><td>关键字</td><td><asp:TextBox ID="tbKeyword" runat="server" /></td></tr>
<tr><td>版权信息</td><td><asp:TextBox ID="tbCopyright" runat="server" /></td></tr>
<tr><td>默认模板</td><td><asp:DropDownList ID="ddlDefaultSkin" runat="server" /></td></tr>
<tr><td>站点状态</td><td><asp:DropDownList ID="ddlState" runat="server" /></td></tr>
<tr><td>菜单链接分类</td><td><asp:DropDownList ID="ddlMenuLinkID" runat="server" /></td></tr>
<tr><td>友情链接分类</td><td><asp:DropDownList ID="ddlFriendLinkID" runat="server" /></td></tr>
<tr><td>密码加密方式</td><td><asp:DropDownList ID="ddlPasswordEncode" runat="server" /></td></tr>
<tr><td>会员密码加密方式</td><td><asp:DropDownList ID="ddlMemberPasswordEncode" runat="server" /></td></tr>
<tr><td>默认标签状态</td><td><asp:DropDownList ID="ddlDefaultTagState" runat="server" /></td></tr>
<tr><td>默认标签评价</td><td><asp:TextBox ID="tbDefaultTagRating" runat="server" /></td></tr>
<tr><td>在线超时(分钟)</td><td><asp:TextBox ID="tbOnlineTimeOut" runat="server" /></td></tr>
<tr><td>浏览计数间隔(分钟)</td><td><asp:TextBox ID="tbViewCountTimeSpan" runat="server" /></td></tr>
<tr><th colspan="2">会员</th></tr>
<tr><td>注册需要验证码</td><td><asp:CheckBox ID="cbxCheckCodeByMemberRegister" runat="server" /></td></tr>
<tr><td>登录需要验证码</td><td><asp:CheckBox ID="cbxCheckCodeByMemberLogin" runat="server" /></td></tr>
<tr><td>允许注册</td><td><asp:CheckBox ID="cbxAllowMemberRegister" runat="server" /></td></tr>
<tr><td>新会员所在组</td><td><asp:DropDownList ID="ddlDefaultGroupID" runat="server" /></td></tr>
<tr><td>游客所在组</td><td><asp:DropDownList ID="ddlGuestUserGroupID" runat="server" /></td></tr>
<tr><td>游客登录名</td><td><asp:TextBox ID="tbGuestLoginName" runat="server" /></td></tr>
<tr><td>游客显示名</td><td><asp:TextBox ID="tbGuestDisplayName" runat="server" /></td></tr>
<tr><th colspan="2">邮件</th></tr>
<tr><td>发信地址</td><td><asp:TextBox ID="tbSendmailAddress" runat="server" /></td></tr>
<tr><td>使用SMTP</td><td><asp:CheckBox ID="cbxSendmailBySmtp" runat="server" /></td></tr>
<tr><td>SMTP服务器</td><td><asp:TextBox ID="tbSmtpServer" runat="server" /></td></tr>
<tr><td>SMTP帐号</td><td><asp:TextBox ID="tbSmtpAccount" runat="server" /></td></tr>
<tr><td>SMTP密码</td><td><asp:TextBox ID="tbSmtpPassword" runat="server" /></td></tr>
<tr><th colspan="2">上传</th></tr>
<tr><td>隐藏文件地址</td><td><asp:CheckBox ID="cbxIsHideUrl" runat="server" /></td></tr>
<tr><td>生成预览图</td><td><asp:CheckBox ID="cbxIsPreviewImage" runat="server" /></td></tr>
<tr><td>预览图宽</td><td><asp:TextBox ID="tbPreviewImageWidth" runat="server" /></td></tr>
<tr><td>预览图高</td><td><asp:TextBox ID="tbPreviewImageHeight" runat="server" /></td></tr>
<tr><td>预览图方式</td><td><asp:DropDownList ID="ddlPreviewImageType" runat="server" /></td></tr>
<tr><td>水印</td><td><asp:DropDownList ID="ddlWatermark" runat="server" /></td></tr>
<tr><td>水印文字</td><td><asp:TextBox ID="tbWatermarkText" runat="server" /></td></tr>
<tr><td>水印字号</td><td><asp:TextBox ID="tbWatermarkFontSize" runat="server" /></td></tr>
<tr><td>水印颜色</td><td><asp:TextBox ID="tbWatermarkFontColor" runat="server" /></td></tr>
<tr><td>水印字体</td><td><asp:DropDownList ID="ddlWatermarkFontName" runat="server" /></td></tr>
<tr><td>水印图片</td><td><asp:TextBox ID="tbWatermarkImageUrl" runat="server" /></td></tr>
<tr><td>水印透明度</td><td><asp:TextBox ID="tbWatermarkAlpha" runat="server" /></td></tr>
<tr><td>水印去背景</td><td><asp:CheckBox ID="cbxWatermarkCleanBg" runat="server" /></td></tr>
<tr><td>水印宽</td><td><asp:TextBox ID="tbWatermarkWidth" runat="server" /></td></tr>
<tr><td>水印高</td><td><asp:TextBox ID="tbWatermarkHeight" runat="server" /></td></tr>
<tr><td>水印位置</td><td><asp:DropDownList ID="ddlWatermarkPlace" runat="server" /></td></tr>
<tr><th colspan="2">博客</th></tr>
<tr><td>允许开通博客</td><td><asp:CheckBox ID="cbxNewBlogger" runat="server" /></td></tr>
<tr><td>默认允许独立域名</td><td><asp:CheckBox ID="cbxDefaultAllowMyDomainName" runat="server" /></td></tr>
<tr><td>博客域名</td><td><asp:TextBox ID="tbBloggerDomainName" runat="server" /></td></tr>
<tr><td>博客目录</td><td><asp:TextBox ID="tbBloggerPath" runat="server" /></td></tr>
<tr><td>日志需要审核</td><td><asp:CheckBox ID="cbxPostCheck" runat="server" /></td></tr>
<tr><td>搜索正文</td><td><asp:CheckBox ID="cbxSearchBody" runat="server" /></td></tr>
<tr><td>允许游客评论</td><td><asp:CheckBox ID="cbxGuestComment" runat="server" /></td></tr>
<tr><td>评论需要验证码</td><td><asp:CheckBox ID="cbxCheckCodeByComment" runat="server" /></td></tr>
<tr><td>评论倒序</td><td><asp:CheckBox ID="cbxCommentDesc" runat="server" /></td></tr>
<tr><td>最多过滤字符数</td><td><asp:TextBox ID="tbMaxBadWord" runat="server" /></td></tr>
<tr><td>发表日志间隔(秒)</td><td><asp:TextBox ID="tbPostTimeSpan" runat="server" /></td></tr>
<tr><td>发表评论间隔(秒)</td><td><asp:TextBox ID="tbCommentTimeSpan" runat="server" /></td></tr>
<tr><td>日志最大字数</td><td><asp:TextBox ID="tbPostMaxWord" runat="server" /></td></tr>
<tr><td>评论最大字数</td><td><asp:TextBox ID="tbCommentMaxWord" runat="server" /></td></tr>
<tr><td>博客列表每页</td><td><asp:TextBox ID="tbBloggerPageSize" runat="server" /></td></tr>
<tr><td>日志列表每页</td><td><asp:TextBox ID="tbPostPageSize" runat="server" /></td></tr>
</table>
<asp:Button ID="btSave" runat="server" Text="保存" OnClick="btSave_Click" />
</asp:Content>
