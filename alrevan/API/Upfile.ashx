<%@ WebHandler Language="C#" Class="alrevan.API.Upfile" %>
