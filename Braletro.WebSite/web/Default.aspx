<%@ Page Language="C#" Inherits="Braletro.WebSite.Blog.Blog_Default" MasterPageFile="~/Blog/Blog.master" %>
<asp:Content ContentPlaceHolderID="cphMain" runat="server">
<div><%= Config["SitePlacard"] %></div>
<h3>博客之星</h3>
<% if (BlogStar_Url != string.Empty) { string[] starUrl = BlogStar_Url.Split('|'), starText = BlogStar_Text.Split('|'), starImage = BlogStar_Image.Split('|'); for (int i = 0; i < starUrl.Length; i++) { %>
<a href="<%= starUrl[i] %>"><%= starText[i] %></a> <% if (starImage[i] != "") { %><img src="<%= starImage[i] %>" alt="" /><% } %><br />
<% } } %>
<h3>推荐日志</h3>
<asp:Repeater ID="rpCommendArticle" runat="server" OnItemCreated="rpCommendArticle_ItemCreated"><ItemTemplate>
<a href="<%# CommendPostPath %>/<%# CommendPostFile %>"><%# Eval("Title") %></a> - <%# Eval("AuthorName") %> <%# CommendPostTime.ToString("yyyy-MM-dd HH:mm") %><br />
</ItemTemplate></asp:Repeater>
<h3>最新日志</h3>
<asp:Repeater ID="rpNewPost" runat="server" OnItemCreated="rpNewPost_ItemCreated"><ItemTemplate>
<a href="<%# NewPostPath %>/<%# NewPostFile %>"><%# Eval("Title") %></a> - <a href="<%# NewPostPath %>/Default<%# ExtensionName %>"><%# NewPost_Blogger == null ? "" : NewPost_Blogger.Title %></a> <%# NewPostTime.ToString("yyyy-MM-dd HH:mm") %><br />
</ItemTemplate></asp:Repeater>
<h3>点击最多</h3>
<asp:Repeater ID="rphvPost" runat="server" OnItemCreated="rphvPost_ItemCreated"><ItemTemplate>
<a href="<%# hvPostPath %>/<%# hvPostFile %>"><%# Eval("Title") %></a> (<%# Eval("ViewCount") %>)<br />
</ItemTemplate></asp:Repeater>
<h3>评论最多</h3>
<asp:Repeater ID="rphcPost" runat="server" OnItemCreated="rphcPost_ItemCreated"><ItemTemplate>
<a href="<%# hcPostPath %>/<%# hcPostFile %>"><%# Eval("Title") %></a> (<%# Eval("CommentCount") %>)<br />
</ItemTemplate></asp:Repeater>
<h3>频道</h3>
<asp:Repeater ID="rpChannel" runat="server"><ItemTemplate>
<h4><a href="<%# AppUrl %>/Channel<%# ExtensionName %>?ChannelID=<%# Eval("ID") %>"><%# Eval("DisplayName") %></a></h4>
<asp:Repeater ID="rpChannelPost" runat="server" OnItemCreated="rpChannelPost_ItemCreated" DataSource='<%# LoadChannelPost(Convert.ToInt32(Eval("ID"))) %>'><ItemTemplate>
<a href="<%# ChannelPostPath %>/<%# ChannelPostFile %>"><%# Eval("Title") %></a> <%# ChannelPostTime.ToString("yyyy-MM-dd") %><br />
</ItemTemplate></asp:Repeater>
</ItemTemplate></asp:Repeater>
<h3>友情链接</h3>
<asp:Repeater ID="rpFriendLink" runat="server"><ItemTemplate><a href="<%# Eval("Url") %>" target="<%# Eval("Target") %>"><%# Eval("Name") %></a> </ItemTemplate></asp:Repeater>
</asp:Content>
