<%@ Page Language="C#" Inherits="Braletro.WebSite.Public.Files.FilesViewInline" %>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>我的文件</title></head>
<body>
<div><a href="UploadInline<%= ExtensionName %>?SysType=<%= Server.UrlEncode(SysType) %>&amp;ParentID=<%= ParentID %>&amp;CategoryID=<%= CategoryID %>">上传文件</a></div>
<div><%= SendFileHtml %></div>
<asp:Repeater ID="rpFilesList" runat="server" OnItemCreated="rpFilesList_ItemCreated"><ItemTemplate>
<div><%# FileHtml %> <a href="<%# Braletro.Common.AppSetting.UploadUrl %>/<%# Member.ID %>/<%# Eval("FilePath") %>"><%# Eval("FileName") %></a> <%# Eval("FileSize") %>KB <%# Eval("Description") %></div>
</ItemTemplate></asp:Repeater>
</body>
</html>
