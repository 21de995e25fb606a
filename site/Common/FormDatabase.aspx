<%@ Page Language="C#" AutoEventWireup="true" Inherits="FormDatabase" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <asp:PlaceHolder runat="server"><script src="<%: ResolveUrl("~/node_modules/sweetalert2/dist/sweetalert2.all.min.js") %>"></script></asp:PlaceHolder>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <dx:ASPxLabel ID="ASPxLabel1" runat="server" />
        <dx:ASPxLabel ID="ASPxLabelName" runat="server" />
        <dx:ASPxImage ID="imageClient" runat="server" />
        <dx:ASPxComboBox ID="ASPxComboBoxDatabase" runat="server" NullText="<%$ Resx:Type %>" />
        <dx:ASPxComboBox ID="ASPxComboBoxServers" runat="server" NullText="<%$ Resx:Servers %>" AutoPostBack="true" OnValueChanged="ASPxComboBoxServers_ValueChanged" />
        <dx:ASPxTextBox ID="ASPxTextBoxServer" runat="server" NullText="<%$ Resx:Server %>" OnTextChanged="ASPxTextBoxServer_TextChanged" />
        <dx:ASPxTextBox ID="ASPxTextBoxLogin" runat="server" NullText="<%$ Resx:Login %>" OnTextChanged="TextBoxLogin_TextChanged" />
        <dx:ASPxTextBox ID="ASPxTextBoxPassword" runat="server" NullText="<%$ Resx:Password %>" Password="true" OnTextChanged="TextBoxPassword_TextChanged" />
        <dx:ASPxTextBox ID="ASPxTextBoxDatabase" runat="server" NullText="<%$ Resx:Database %>" />
        <dx:ASPxButton ID="ButtonOk" runat="server" Text="<%$ Resx:Enter %>" OnClick="cmdLogin_Click" />
        <asp:LinkButton ID="LinkButtonPT" runat="server" OnClick="LinkButtonPT_Click" />
        <asp:LinkButton ID="LinkButtonEN" runat="server" OnClick="LinkButtonEN_Click" />
        <asp:LinkButton ID="LinkButtonFR" runat="server" OnClick="LinkButtonFR_Click" />
        <asp:LinkButton ID="LinkButtonES" runat="server" OnClick="LinkButtonES_Click" />
        <asp:Label ID="LabelCopyright" runat="server" />
    </form>
</body>
</html>
