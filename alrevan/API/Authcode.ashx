<%@ WebHandler Language="C#" Class="alrevan.API.Authcode" %>
