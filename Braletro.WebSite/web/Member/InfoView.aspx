<%@ Page Language="C#" Inherits="Braletro.WebSite.Public.Member.InfoView" MasterPageFile="~/Member/Member.master" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
<h3><%= HttpUtility.HtmlEncode(MyTitle) %></h3>
<table>
<tr><td>头像</td><td><img src="<%= MemberEntity.Face %>" alt="" /></td></tr>
<tr><td>登录名</td><td><%= HttpUtility.HtmlEncode(MemberEntity.LoginName) %></td></tr>
<tr><td>显示名称</td><td><%= HttpUtility.HtmlEncode(MemberEntity.DisplayName) %></td></tr>
<tr><td>电子邮件</td><td><%= HttpUtility.HtmlEncode(MemberEntity.Email) %></td></tr>
<tr><td>性别</td><td><%= Braletro.Public.Common.Dictionary.Sex.GetValue(MemberEntity.Sex) %></td></tr>
<tr><td>生日</td><td><%= MemberEntity.Birthday.ToString("yyyy-MM-dd") %></td></tr>
<tr><td>工作</td><td><%= HttpUtility.HtmlEncode(MemberEntity.Work) %></td></tr>
<tr><td>地址</td><td><%= HttpUtility.HtmlEncode(MemberEntity.Address) %></td></tr>
<tr><td>QQ</td><td><%= HttpUtility.HtmlEncode(MemberEntity.QQ) %></td></tr>
<tr><td>MSN</td><td><%= HttpUtility.HtmlEncode(MemberEntity.MSN) %></td></tr>
<tr><td>签名</td><td><%= HttpUtility.HtmlEncode(MemberEntity.Signature) %></td></tr>
<tr><td>爱好</td><td><%= HttpUtility.HtmlEncode(MemberEntity.MyLike) %></td></tr>
<tr><td>简介</td><td><%= HttpUtility.HtmlEncode(MemberEntity.Intro) %></td></tr>
<tr><td>注册时间</td><td><%= MemberEntity.AddTime.ToString("yyyy-MM-dd") %></td></tr>
<tr><td>博客</td><td><% if (!string.IsNullOrEmpty(MemberBlogUrl)) { %><a href="<%= MemberBlogUrl %>"><%= MemberBlogUrl %></a><% } %></td></tr>
</table>
</asp:Content>
