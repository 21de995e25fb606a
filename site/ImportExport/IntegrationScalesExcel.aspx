<%@ Page Language="C#" AutoEventWireup="true" Inherits="time.track_portal.ImportExport.IntegrationScalesExcel" MasterPageFile="~/MasterPages/Site.Master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ASPxButtonConsult" runat="server" Text="<%$ Resx:Consult %>" OnClick="ASPxButtonConsult_Click" />
    <dx:ASPxButton ID="ButtonImport" runat="server" OnClick="ButtonImport_Click" />
    <dx:ASPxButton ID="ASPxButtonExportTemplate" runat="server" Text="<%$ Resx:Export %>" OnClick="ASPxButtonExportTemplate_Click" />
    <dx:ASPxUploadControl ID="UploadControl" runat="server" OnFileUploadComplete="UploadControl_FileUploadComplete" />
    <dx:ASPxLabel ID="ASPxLabelMonth" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxMonth" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelYear" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxYear" runat="server" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" />
</asp:Content>
