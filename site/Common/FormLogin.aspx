<%@ Page Language="C#" AutoEventWireup="true" Inherits="FormLogin" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <asp:PlaceHolder runat="server"><script src="<%: ResolveUrl("~/node_modules/sweetalert2/dist/sweetalert2.all.min.js") %>"></script></asp:PlaceHolder>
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
