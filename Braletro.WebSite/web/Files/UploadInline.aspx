<%@ Page Language="C#" Inherits="Braletro.WebSite.Public.Files.UploadInline" %>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>上传文件</title></head>
<body>
<form id="UploadForm" runat="server" enctype="multipart/form-data">
<table>
<tr><td>文件</td><td><input type="file" name="file1" /></td></tr>
<tr><td>描述</td><td><input type="text" name="Description" /></td></tr>
<tr><td>标签</td><td><input type="text" name="Tag" /></td></tr>
</table>
<asp:Button ID="btn_upload" runat="server" Text="上传" OnClick="btn_upload_Click" />
<a href="FilesViewInline<%= ExtensionName %>?SysType=<%= Server.UrlEncode(SysType) %>&amp;ParentID=<%= ParentID %>&amp;CategoryID=<%= CategoryID %>">我的文件</a>
</form>
</body>
</html>
