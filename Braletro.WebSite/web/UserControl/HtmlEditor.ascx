<%@ Control Language="C#" Inherits="Braletro.WebSite.UserControl.HtmlEditor" %>
<%@ Register TagPrefix="FCKeditorV2" Namespace="FredCK.FCKeditorV2" Assembly="FredCK.FCKeditorV2" %>
<FCKeditorV2:FCKeditor ID="MyEditor" runat="server" />
