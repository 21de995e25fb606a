<%@ Page Language="C#" AutoEventWireup="true" Inherits="time.track_portal.ImportExport.EticadataApiImportEmployees" MasterPageFile="~/MasterPages/Site.Master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ButtonImport" runat="server" OnClick="ButtonImport_Click" />
    <dx:ASPxLabel ID="ASPxLabelURLLogin" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxURLLogin" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelURLOpen" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxURLOpen" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelURLEmployees" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxURLEmployees" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelLogin" runat="server" Text="<%$ Resx:Login %>" />
    <dx:ASPxTextBox ID="ASPxTextBoxLogin" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelPassword" runat="server" Text="<%$ Resx:Password %>" />
    <dx:ASPxTextBox ID="ASPxTextBoxPassword" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelServer" runat="server" Text="<%$ Resx:Server %>" />
    <dx:ASPxTextBox ID="ASPxTextBoxServer" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelSystem" runat="server" Text="<%$ Resx:System %>" />
    <dx:ASPxTextBox ID="ASPxTextBoxSystem" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelCompanyCode" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxCompanyCode" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelExerciseCode" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxExerciseCode" runat="server" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" />
    <dx:ASPxButton ID="ButtonCreate" runat="server" OnClick="ButtonCreate_Click" />
</asp:Content>
