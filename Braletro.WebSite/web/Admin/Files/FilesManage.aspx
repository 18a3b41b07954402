<%@ Page Language="C#" Inherits="Braletro.WebSite.Public.Admin.FilesManage" MasterPageFile="~/Admin/PublicAdmin.Master" %>
<%@ Register TagPrefix="webdiyer" Namespace="Wuqi.Webdiyer" Assembly="AspNetPager" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
<h3>上传文件管理</h3>
<p>系统 <asp:DropDownList ID="ddlSysType" runat="server"><asp:ListItem Value="" Text="所有" /></asp:DropDownList>
所属对象ID <asp:TextBox ID="tbParentID" runat="server" Columns="6" />
分类ID <asp:TextBox ID="tbCategoryID" runat="server" Columns="6" />
会员ID <asp:TextBox ID="tbMemberID" runat="server" Columns="6" />
<asp:Button ID="btSelectData" runat="server" Text="查询" OnClick="btSelectData_Click" /></p>
<table>
<tr><th>选择</th><th>文件名</th><th>路径</th><th>类型</th><th>大小</th><th>会员</th><th>上传时间</th></tr>
<asp:Repeater ID="rpFilesList" runat="server" OnItemCreated="rpMemberList_ItemCreated"><ItemTemplate>
<tr><td><asp:CheckBox ID="cbxSelect" runat="server" /><asp:Label ID="lbID" runat="server" Visible="false" Text='<%# Eval("ID") %>' /></td>
<td><%# HttpUtility.HtmlEncode(Eval("FileName").ToString()) %></td><td><%# HttpUtility.HtmlEncode(Eval("FilePath").ToString()) %></td>
<td><%# HttpUtility.HtmlEncode(Eval("FileType").ToString()) %></td><td><%# Eval("FileSize") %></td>
<td><%# HttpUtility.HtmlEncode(MyMember.LoginName ?? "") %></td><td><%# Eval("AddTime") %></td></tr>
</ItemTemplate></asp:Repeater>
</table>
<webdiyer:AspNetPager ID="Pager" runat="server" PageSize="20" OnPageChanged="Pager_PageChanged" />
<asp:Button ID="Button1" runat="server" Text="删除选中" OnClick="btDelete_Click" />
</asp:Content>
