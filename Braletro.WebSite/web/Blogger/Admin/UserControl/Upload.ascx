<%@ Control Language="C#" Inherits="Braletro.WebSite.Blogger.Admin.UserControl.Upload" %>
<a href="<%= Braletro.Common.AppSetting.AppUrl %>/Files/UploadInline<%= Braletro.Common.AppSetting.ExtensionName %>" target="_blank">上传文件</a>
