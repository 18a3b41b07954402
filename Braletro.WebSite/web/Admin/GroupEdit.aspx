<%@ Page Language="C#" Inherits="Braletro.WebSite.Public.Admin.GroupEdit" MasterPageFile="~/Admin/PublicAdmin.Master" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
<h3>修改会员组</h3>
<table>
<tr><td>名称</td><td><asp:TextBox ID="tbName" runat="server" MaxLength="60" /></td></tr>
<tr><td>说明</td><td><asp:TextBox ID="tbDescription" runat="server" MaxLength="255" /></td></tr>
<tr><td>在线显示</td><td><asp:CheckBox ID="cbxOnlineShow" runat="server" /></td></tr>
<tr><td>在线图标</td><td><asp:TextBox ID="tbOnlineIcon" runat="server" /></td></tr>
<tr><td>允许上传的文件类型</td><td><asp:TextBox ID="tbUploadFileType" runat="server" /> (如 jpg|gif|png)</td></tr>
<tr><td>上传总量(KB)</td><td><asp:TextBox ID="tbUploadMaxSize" runat="server" /></td></tr>
<tr><td>每天上传数</td><td><asp:TextBox ID="tbUploadMaxNumOfDay" runat="server" /></td></tr>
<tr><td>编辑时限(分钟)</td><td><asp:TextBox ID="tbEditTimeOut" runat="server" /></td></tr>
<tr><td>显示编辑时限(分钟)</td><td><asp:TextBox ID="tbEditShowTimeOut" runat="server" /></td></tr>
</table>
<p>权限:</p>
<asp:TreeView ID="tvPowerList" runat="server" ShowCheckBoxes="All" ExpandDepth="-1" />
<asp:Button ID="btSave" runat="server" Text="保存" OnClick="btSave_Click" />
</asp:Content>
