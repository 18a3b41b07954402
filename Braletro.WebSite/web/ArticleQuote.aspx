<%@ Page Language="C#" Inherits="Braletro.WebSite.ArticleQuote" %>
