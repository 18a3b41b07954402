<%@ Page Language="C#" Inherits="Braletro.WebSite.Public.Member.Register" MasterPageFile="~/Member/Member.master" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
<script type="text/javascript">function Hide(id){var e=document.getElementById(id);e.style.display=e.style.display=='none'?'':'none';}</script>
<form id="Register_MainForm" runat="server">
<h3>注册新会员</h3>
<table>
<tr><td>登录名</td><td><asp:TextBox ID="tbLoginName" runat="server" MaxLength="50" /></td></tr>
<tr><td>显示名称</td><td><asp:TextBox ID="tbDisplayName" runat="server" MaxLength="50" /></td></tr>
<tr><td>电子邮件</td><td><asp:TextBox ID="tbEmail" runat="server" MaxLength="60" />
<input type="button" value="检查" onclick="<%= ClientScript.GetCallbackEventReference(this, "escape(document.getElementById('" + tbLoginName.ClientID + "').value)+'&'+escape(document.getElementById('" + tbDisplayName.ClientID + "').value)+'&'+escape(document.getElementById('" + tbEmail.ClientID + "').value)", "alert", null) %>" /></td></tr>
<tr><td>密码</td><td><asp:TextBox ID="tbPassword" runat="server" TextMode="Password" /></td></tr>
<tr><td>确认密码</td><td><asp:TextBox ID="tbPasswordEnter" runat="server" TextMode="Password" /></td></tr>
<tr><td>密码提示问题</td><td><asp:TextBox ID="tbQuestion" runat="server" MaxLength="60" /></td></tr>
<tr><td>密码提示答案</td><td><asp:TextBox ID="tbAnswer" runat="server" MaxLength="128" /></td></tr>
<% if (CheckCodeByMemberRegister) { %><tr><td>验证码</td><td><asp:TextBox ID="tbValidateCode" runat="server" MaxLength="5" Columns="6" /> <img src="<%= AppUrl %>/GetValidateCode<%= ExtensionName %>" alt="验证码" /></td></tr><% } %>
</table>
<asp:CheckBox ID="cbxShowExInfoTable" runat="server" Text="填写详细资料" />
<table id="Register_ExInfoTable">
<tr><td>性别</td><td><asp:RadioButtonList ID="rblSex" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" /></td></tr>
<tr><td>婚姻</td><td><asp:RadioButtonList ID="rblWedlock" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" /></td></tr>
<tr><td>生日</td><td><asp:DropDownList ID="ddlBirthday_Year" runat="server" />年 <asp:DropDownList ID="ddlBirthday_Month" runat="server" />月 <asp:DropDownList ID="ddlBirthday_Day" runat="server" />日</td></tr>
<tr><td>工作</td><td><asp:TextBox ID="tbWork" runat="server" /></td></tr>
<tr><td>地址</td><td><asp:TextBox ID="tbAddress" runat="server" /></td></tr>
<tr><td>真实姓名</td><td><asp:TextBox ID="tbRealName" runat="server" /></td></tr>
<tr><td>电话</td><td><asp:TextBox ID="tbPhone" runat="server" /></td></tr>
<tr><td>手机</td><td><asp:TextBox ID="tbMobile" runat="server" /></td></tr>
<tr><td>MSN</td><td><asp:TextBox ID="tbMSN" runat="server" /></td></tr>
<tr><td>QQ</td><td><asp:TextBox ID="tbQQ" runat="server" /></td></tr>
<tr><td>签名</td><td><asp:TextBox ID="tbSignature" runat="server" TextMode="MultiLine" /></td></tr>
<tr><td>爱好</td><td><asp:TextBox ID="tbMyLike" runat="server" TextMode="MultiLine" /></td></tr>
<tr><td>简介</td><td><asp:TextBox ID="tbIntro" runat="server" TextMode="MultiLine" /></td></tr>
</table>
<asp:Button ID="btMemberAdd" runat="server" Text="注册" OnClick="btMemberAdd_Click" />
</form>
</asp:Content>
