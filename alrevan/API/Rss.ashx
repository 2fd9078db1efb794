<%@ WebHandler Language="C#" Class="alrevan.API.Rss" %>
