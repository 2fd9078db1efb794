<%@ WebHandler Language="C#" Class="alrevan.API.Sitemap" %>
