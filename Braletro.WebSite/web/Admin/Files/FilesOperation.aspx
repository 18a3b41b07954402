<%@ Page Language="C#" Inherits="Braletro.WebSite.Public.Admin.FilesOperation" MasterPageFile="~/Admin/PublicAdmin.Master" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
<h3><%= ActionText %>文件</h3>
<p>确定<%= ActionText %>以下选中的文件?</p>
<table>
<tr><th>选择</th><th>文件名</th><th>路径</th><th>大小</th><th>会员</th></tr>
<asp:Repeater ID="rpFilesList" runat="server" OnItemCreated="rpMemberList_ItemCreated"><ItemTemplate>
<tr><td><asp:CheckBox ID="cbxSelect" runat="server" Checked="true" /><asp:Label ID="lbID" runat="server" Visible="false" Text='<%# Eval("ID") %>' /></td>
<td><%# HttpUtility.HtmlEncode(Eval("FileName").ToString()) %></td><td><%# HttpUtility.HtmlEncode(Eval("FilePath").ToString()) %></td>
<td><%# Eval("FileSize") %></td><td><%# HttpUtility.HtmlEncode(MyMember.LoginName ?? "") %></td></tr>
</ItemTemplate></asp:Repeater>
</table>
<asp:Button ID="btEnter" runat="server" Text="确定" OnClick="btEnter_Click" />
</asp:Content>
