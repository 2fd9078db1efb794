<%@ WebHandler Language="C#" Class="alrevan.API.Job" %>
