<%@ Application Inherits="alrevan.Global" Language="C#" %>
