<%@ Page Language="C#" AutoEventWireup="true" Inherits="FormDatabase" %>
<!DOCTYPE html>
<html>
<head runat="server">
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <dx:ASPxLabel ID="ASPxLabel1" runat="server" />
        <dx:ASPxLabel ID="ASPxLabelName" runat="server" />
        <dx:ASPxImage ID="imageClient" runat="server" />
        <dx:ASPxComboBox ID="ASPxComboBoxDatabase" runat="server" />
        <dx:ASPxComboBox ID="ASPxComboBoxServers" runat="server" AutoPostBack="true" OnValueChanged="ASPxComboBoxServers_ValueChanged" />
        <dx:ASPxTextBox ID="ASPxTextBoxServer" runat="server" OnTextChanged="ASPxTextBoxServer_TextChanged" />
        <dx:ASPxTextBox ID="ASPxTextBoxLogin" runat="server" OnTextChanged="TextBoxLogin_TextChanged" />
        <dx:ASPxTextBox ID="ASPxTextBoxPassword" runat="server" Password="true" OnTextChanged="TextBoxPassword_TextChanged" />
        <dx:ASPxTextBox ID="ASPxTextBoxDatabase" runat="server" />
        <dx:ASPxButton ID="ButtonOk" runat="server" OnClick="cmdLogin_Click" />
        <asp:LinkButton ID="LinkButtonPT" runat="server" OnClick="LinkButtonPT_Click" />
        <asp:LinkButton ID="LinkButtonEN" runat="server" OnClick="LinkButtonEN_Click" />
        <asp:LinkButton ID="LinkButtonFR" runat="server" OnClick="LinkButtonFR_Click" />
        <asp:LinkButton ID="LinkButtonES" runat="server" OnClick="LinkButtonES_Click" />
        <asp:Label ID="LabelCopyright" runat="server" />
    </form>
</body>
</html>
