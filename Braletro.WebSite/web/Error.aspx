<%@ Page Language="C#" Inherits="Braletro.WebSite.Error" %>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>错误 - <%= HttpUtility.HtmlEncode(ErrorMission) %></title></head>
<body>
<h3>操作出错: <%= HttpUtility.HtmlEncode(ErrorMission) %></h3>
<p>错误信息: <%= HttpUtility.HtmlEncode(ErrorException.Message) %></p>
<% if (ErrorSource != string.Empty) { %><p>来源: <a href="<%= HttpUtility.HtmlAttributeEncode(ErrorSource) %>"><%= HttpUtility.HtmlEncode(ErrorSource) %></a></p><% } %>
<p><% if (ErrorReturn != string.Empty) { %><a href="<%= HttpUtility.HtmlAttributeEncode(ErrorReturn) %>">返回</a> | <% } %><a href="<%= Braletro.Common.AppSetting.AppUrl %>/">首页</a></p>
</body>
</html>
