<%@ Page Language="C#" Inherits="Braletro.WebSite.Blog.Atom" %>
