<%@ Page Language="C#" Inherits="Braletro.WebSite.Succeed" %>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title><%= HttpUtility.HtmlEncode(Message) %></title></head>
<body>
<h3><%= HttpUtility.HtmlEncode(Message) %></h3>
<asp:Repeater ID="rpReturn" runat="server"><ItemTemplate><a href="<%# Eval("Value") %>"><%# Eval("Key") %></a><br /></ItemTemplate></asp:Repeater>
</body>
</html>
