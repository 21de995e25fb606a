<%@ Page Language="C#" AutoEventWireup="true" Inherits="FormLogin" %>
<!DOCTYPE html>
<html>
<head runat="server">
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <dx:ASPxTextBox ID="ASPxTextBoxLogin" runat="server" />
        <dx:ASPxTextBox ID="ASPxTextBoxPassword" runat="server" Password="true" />
        <dx:ASPxButton ID="ButtonOk" runat="server" OnClick="cmdLogin_Click" />
        <asp:Label ID="LabelCopyright" runat="server" />
    </form>
</body>
</html>
