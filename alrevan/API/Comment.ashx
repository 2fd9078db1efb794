<%@ WebHandler Language="C#" Class="alrevan.API.Comment" %>
