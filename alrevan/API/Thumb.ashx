<%@ WebHandler Language="C#" Class="alrevan.API.Thumb" %>
