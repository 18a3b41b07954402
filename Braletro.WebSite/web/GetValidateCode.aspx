<%@ Page Language="C#" Inherits="Braletro.WebSite.GetValidateCode" %>
