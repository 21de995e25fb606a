<%@ Page Language="C#" AutoEventWireup="true" Inherits="Page500" %>
<!DOCTYPE html>
<html>
<head runat="server">
</head>
<body>
    <h1><%: ErrorTitle %></h1>
    <p><%: ErrorMessage %></p>
    <a href="<%: ReturnUrl %>"><%: ButtonText %></a>
</body>
</html>
