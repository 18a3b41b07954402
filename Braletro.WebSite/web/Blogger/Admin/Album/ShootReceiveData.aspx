<%@ Page Language="C#" Inherits="Braletro.WebSite.Blogger.Admin.Album.ShootReceiveData" %>
