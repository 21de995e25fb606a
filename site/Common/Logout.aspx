<%@ Page Language="C#" AutoEventWireup="true" Inherits="LogOut" %>
<!DOCTYPE html>
<html>
<head runat="server">
</head>
<body>
    <form id="Form1" runat="server">
    </form>
</body>
</html>
