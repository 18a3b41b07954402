<%@ Page Language="C#" Inherits="Braletro.WebSite.Public.Files.FileManage" %>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>文件管理</title></head>
<body>
<form id="form1" runat="server">
<div>文件管理</div>
</form>
</body>
</html>
