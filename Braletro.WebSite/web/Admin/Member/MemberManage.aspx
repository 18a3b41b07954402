<%@ Page Language="C#" Inherits="Braletro.WebSite.Public.Admin.MemberManage" MasterPageFile="~/Admin/PublicAdmin.Master" %>
<%@ Register TagPrefix="webdiyer" Namespace="Wuqi.Webdiyer" Assembly="AspNetPager" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
<h3>会员管理</h3>
<table>
<tr><td>登录名</td><td><asp:TextBox ID="tbLoginName" runat="server" /> <asp:CheckBox ID="cbxIsFullLoginName" runat="server" Text="完全匹配" /></td></tr>
<tr><td>显示名</td><td><asp:TextBox ID="tbDisplayName" runat="server" /> <asp:CheckBox ID="cbxIsFullDisplayName" runat="server" Text="完全匹配" /></td></tr>
<tr><td>Email</td><td><asp:TextBox ID="tbEmail" runat="server" /></td></tr>
<tr><td>会员组</td><td><asp:DropDownList ID="ddlMemberGroupID" runat="server" /></td></tr>
<tr><td>性别</td><td><asp:DropDownList ID="ddlSex" runat="server" /> 婚姻 <asp:DropDownList ID="ddlWedlock" runat="server" /></td></tr>
<tr><td>最后登录IP</td><td><asp:TextBox ID="tbLastLoginIP" runat="server" /></td></tr>
<tr><td>最后登录</td><td><asp:TextBox ID="tbLastLoginTimeDay" runat="server" Columns="4" /> 天
<asp:DropDownList ID="ddlLastLoginTime" runat="server"><asp:ListItem Value="1" Text="以前" /><asp:ListItem Value="2" Text="以内" /></asp:DropDownList></td></tr>
<tr><td>注册</td><td><asp:TextBox ID="tbAddTimeDay" runat="server" Columns="4" /> 天
<asp:DropDownList ID="ddlAddTime" runat="server"><asp:ListItem Value="1" Text="以前" /><asp:ListItem Value="2" Text="以内" /></asp:DropDownList></td></tr>
</table>
<asp:Button ID="btSelectData" runat="server" Text="查询" OnClick="btSelectData_Click" />
<table>
<tr><th>选择</th><th>ID</th><th>登录名</th><th>显示名</th><th>Email</th><th>会员组</th><th>最后登录</th><th>注册时间</th></tr>
<asp:Repeater ID="rpMemberList" runat="server" OnItemCreated="rpMemberList_ItemCreated"><ItemTemplate>
<tr><td><asp:CheckBox ID="cbxSelect" runat="server" /><asp:Label ID="lbID" runat="server" Visible="false" Text='<%# Eval("ID") %>' /></td>
<td><%# Eval("ID") %></td>
<td><a href="<%# AppUrl %>/Admin/MemberEdit<%# ExtensionName %>?MemberID=<%# Eval("ID") %>"><%# HttpUtility.HtmlEncode(Eval("LoginName").ToString()) %></a></td>
<td><%# HttpUtility.HtmlEncode(Eval("DisplayName").ToString()) %></td><td><%# HttpUtility.HtmlEncode(Eval("Email").ToString()) %></td>
<td><%# HttpUtility.HtmlEncode(MyMemberGroup.Name ?? "") %></td><td><%# Eval("LastLoginTime") %></td><td><%# Eval("AddTime") %></td></tr>
</ItemTemplate></asp:Repeater>
</table>
<webdiyer:AspNetPager ID="Pager" runat="server" PageSize="20" OnPageChanged="Pager_PageChanged" />
<p>对选中的会员:
<input type="radio" name="Action" value="Delete" id="ActionDelete" /><label for="ActionDelete">删除</label>
<input type="radio" name="Action" value="MemberGroupMove" id="ActionMove" checked="checked" /><label for="ActionMove">移动到会员组</label>
<asp:DropDownList ID="ddlMoveToMemberGroupID" runat="server" />
<asp:Button ID="btEnter" runat="server" Text="执行" OnClick="btEnter_Click" /></p>
</asp:Content>
