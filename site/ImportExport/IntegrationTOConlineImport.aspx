<%@ Page Language="C#" AutoEventWireup="true" Inherits="time.track_portal.ImportExport.IntegrationTOConlineImport" MasterPageFile="~/MasterPages/Site.Master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ASPxButtonConsult" runat="server" Text="<%$ Resx:Consult %>" OnClick="ASPxButtonConsult_Click" />
    <dx:ASPxButton ID="ASPxButtonExportTemplate" runat="server" Text="<%$ Resx:Export %>" OnClick="ASPxButtonExportTemplate_Click" />
    <dx:ASPxButton ID="ASPxButtonExportCurrentExcel" runat="server" Text="<%$ Resx:Export %>" OnClick="ASPxButtonExportCurrentExcel_Click" />
    <dx:ASPxButton ID="ButtonImport" runat="server" OnClick="ButtonImport_Click" />
    <dx:ASPxUploadControl ID="UploadControl" runat="server" OnFileUploadComplete="UploadControl_FileUploadComplete" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxAddEmployee" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxUpdateEmployees" runat="server" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" />
</asp:Content>
