<%@ Page Language="C#" AutoEventWireup="true" Inherits="FormChangePassword" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <asp:PlaceHolder runat="server"><script src="<%: ResolveUrl("~/node_modules/sweetalert2/dist/sweetalert2.all.min.js") %>"></script></asp:PlaceHolder>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <dx:ASPxTextBox ID="txtNewPassword1" runat="server" Password="true" />
        <dx:ASPxTextBox ID="txtNewPassword2" runat="server" Password="true" />
        <dx:ASPxButton ID="ButtonOk" runat="server" OnClick="cmdLogin_Click" />
        <asp:LinkButton ID="LinkButtonPT" runat="server" OnClick="LinkButtonPT_Click" />
        <asp:LinkButton ID="LinkButtonEN" runat="server" OnClick="LinkButtonEN_Click" />
        <asp:LinkButton ID="LinkButtonFR" runat="server" OnClick="LinkButtonFR_Click" />
        <asp:LinkButton ID="LinkButtonES" runat="server" OnClick="LinkButtonES_Click" />
        <asp:Label ID="LabelCopyright" runat="server" />
    </form>
</body>
</html>
