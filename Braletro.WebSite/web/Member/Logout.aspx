<%@ Page Language="C#" Inherits="Braletro.WebSite.Public.Member.Logout" %>
