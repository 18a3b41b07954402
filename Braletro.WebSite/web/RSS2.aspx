<%@ Page Language="C#" Inherits="Braletro.WebSite.Blog.RSS2" %>
