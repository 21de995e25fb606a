<%@ Page Language="C#" AutoEventWireup="true" Inherits="time.track_portal.ImportExport.TalentiaApiImportEmployees" MasterPageFile="~/MasterPages/Site.Master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ButtonImport" runat="server" OnClick="ButtonImport_Click" />
    <dx:ASPxButton ID="ButtonCreate" runat="server" OnClick="ButtonCreate_Click" />
    <dx:ASPxLabel ID="ASPxLabelWS" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxWS" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelLogin" runat="server" Text="<%$ Resx:Login %>" />
    <dx:ASPxTextBox ID="ASPxTextBoxLogin" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelPassword" runat="server" Text="<%$ Resx:Password %>" />
    <dx:ASPxTextBox ID="ASPxTextBoxPassword" runat="server" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" />
</asp:Content>
