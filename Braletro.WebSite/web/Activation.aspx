<%@ Page Language="C#" Inherits="Braletro.WebSite.Blog.Activation" MasterPageFile="~/Blog/Blog.master" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
<form id="Activation_Form" runat="server">
<h3>激活博客</h3>
<table>
<tr><td>博客域名</td><td><asp:TextBox ID="tbName1" runat="server" MaxLength="20" /> (使用独立域名时)</td></tr>
<tr><td>博客名称</td><td><asp:TextBox ID="tbName2" runat="server" MaxLength="20" />
<input type="button" value="检查名称" onclick="<%= ClientScript.GetCallbackEventReference(this, "document.getElementById('" + tbName2.ClientID + "').value", "alert", null) %>" /></td></tr>
<tr><td>博客标题</td><td><asp:TextBox ID="tbTitle" runat="server" MaxLength="255" /></td></tr>
<tr><td>博客描述</td><td><asp:TextBox ID="tbDescription" runat="server" TextMode="MultiLine" /></td></tr>
<tr><td>电子邮件</td><td><asp:TextBox ID="tbEmail" runat="server" MaxLength="60" /></td></tr>
<tr><td>频道</td><td><asp:DropDownList ID="ddlChannel" runat="server" /></td></tr>
</table>
<asp:Button ID="btActivation" runat="server" Text="激活博客" OnClick="btActivation_Click" />
</form>
</asp:Content>
