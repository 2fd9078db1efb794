<%@ WebHandler Language="C#" Class="alrevan.API.User" %>
