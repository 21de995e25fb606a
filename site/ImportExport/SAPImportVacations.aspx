<%@ Page Language="C#" AutoEventWireup="true" Inherits="time.track_portal.ImportExport.SAPImportVacations" MasterPageFile="~/MasterPages/Site.Master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ButtonImport" runat="server" OnClick="ButtonImport_Click" />
    <asp:Button ID="ButtonUploadDocument" runat="server" OnClick="UploadFile" />
    <asp:FileUpload ID="FileUploadDocument" runat="server" />
    <script src="../Content/upload.js"></script>
    <asp:Label ID="Label1" runat="server" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" />
</asp:Content>
