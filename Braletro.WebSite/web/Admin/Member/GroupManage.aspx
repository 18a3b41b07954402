<%@ Page Language="C#" Inherits="Braletro.WebSite.Public.Admin.GroupManage" MasterPageFile="~/Admin/PublicAdmin.Master" %>
<%@ Register TagPrefix="webdiyer" Namespace="Wuqi.Webdiyer" Assembly="AspNetPager" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
<h3>会员组管理</h3>
<p><a href="<%= AppUrl %>/Admin/GroupAdd<%= ExtensionName %>">添加会员组</a></p>
<table>
<tr><th>ID</th><th>名称</th><th>说明</th><th>在线显示</th><th>上传总量</th><th>操作</th></tr>
<asp:Repeater ID="rpGroupList" runat="server"><ItemTemplate>
<tr><td><%# Eval("ID") %></td><td><%# HttpUtility.HtmlEncode(Eval("Name").ToString()) %></td><td><%# HttpUtility.HtmlEncode(Eval("Description").ToString()) %></td>
<td><%# Eval("OnlineShow") %></td><td><%# Eval("UploadMaxSize") %></td>
<td><a href="<%# AppUrl %>/Admin/Member/MemberManage<%# ExtensionName %>?MemberGroupID=<%# Eval("ID") %>">会员</a>
<a href="<%# AppUrl %>/Admin/GroupEdit<%# ExtensionName %>?GroupID=<%# Eval("ID") %>">修改</a>
<a href="<%# AppUrl %>/Admin/GroupDelete<%# ExtensionName %>?GroupID=<%# Eval("ID") %>">删除</a></td></tr>
</ItemTemplate></asp:Repeater>
</table>
<webdiyer:AspNetPager ID="Pager" runat="server" PageSize="20" OnPageChanged="Pager_PageChanged" />
</asp:Content>
