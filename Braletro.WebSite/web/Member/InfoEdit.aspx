<%@ Page Language="C#" Inherits="Braletro.WebSite.Public.Member.InfoManage" MasterPageFile="~/Member/Member.master" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
<script type="text/javascript">function ChangeFacePreView(url){document.getElementById('<%= tbFace.ClientID %>').value=url;}</script>
<form id="InfoEdit_MainForm" runat="server" enctype="multipart/form-data">
<h3>会员资料编辑</h3>
<table>
<tr><td>登录名</td><td><input type="text" id="tbLoginName" runat="server" readonly="readonly" /></td></tr>
<tr><td>显示名称</td><td><input type="text" id="tbDisplayName" runat="server" readonly="readonly" /></td></tr>
<tr><td>电子邮件</td><td><input type="text" id="tbEmail" runat="server" readonly="readonly" /></td></tr>
<tr><td>原密码</td><td><asp:TextBox ID="OldPassword" runat="server" TextMode="Password" /> (必填)</td></tr>
<tr><td>新密码</td><td><asp:TextBox ID="tbPassword" runat="server" TextMode="Password" /> (不修改请留空)</td></tr>
<tr><td>确认新密码</td><td><asp:TextBox ID="tbPasswordEnter" runat="server" TextMode="Password" /></td></tr>
<tr><td>密码提示问题</td><td><asp:TextBox ID="tbQuestion" runat="server" /></td></tr>
<tr><td>密码提示答案</td><td><asp:TextBox ID="tbAnswer" runat="server" /></td></tr>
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
<tr><td>头像</td><td><asp:DropDownList ID="ddlFace" runat="server" /> <asp:TextBox ID="tbFace" runat="server" /><br />
上传头像: <input type="file" name="file1" /> <asp:Button ID="btUploadFace" runat="server" Text="上传" OnClick="btUploadFace_Click" /><br />
宽 <asp:TextBox ID="tbFaceWidth" runat="server" Columns="4" /> 高 <asp:TextBox ID="tbFaceHeight" runat="server" Columns="4" /></td></tr>
<tr><td>照片</td><td><asp:TextBox ID="tbPhoto" runat="server" /></td></tr>
<tr><td>签名</td><td><asp:TextBox ID="tbSignature" runat="server" TextMode="MultiLine" /></td></tr>
<tr><td>爱好</td><td><asp:TextBox ID="tbMyLike" runat="server" TextMode="MultiLine" /></td></tr>
<tr><td>简介</td><td><asp:TextBox ID="tbIntro" runat="server" TextMode="MultiLine" /></td></tr>
</table>
<asp:Button ID="btMemberSave" runat="server" Text="保存" OnClick="btMemberSave_Click" />
</form>
</asp:Content>
