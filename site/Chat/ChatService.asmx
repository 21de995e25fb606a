<%@ WebService Language="C#" Class="Chat.ChatService" %>
