<%@ WebHandler Language="C#" Class="alrevan.API.View" %>
