<%@ Page Language="C#" AutoEventWireup="true" Inherits="time.track_portal.ImportExport.TSRImport" MasterPageFile="~/MasterPages/Site.Master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <asp:Label ID="Label1" runat="server" />
    <dx:ASPxUploadControl ID="ASPxUploadControl1" runat="server" OnFileUploadComplete="ASPxUploadControl1_FileUploadComplete" />
    <dx:ASPxButton ID="ASPxButtonConsult1" runat="server" Text="<%$ Resx:Consult %>" OnClick="ASPxButtonConsult1_Click" />
    <dx:ASPxButton ID="ASPxButton1" runat="server" OnClick="ButtonImport_Click" />
    <dx:ASPxButton ID="ASPxButton9" runat="server" OnClick="ASPxButton9_Click" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" KeyFieldName="id" />
    <asp:Label ID="Label3" runat="server" />
    <dx:ASPxUploadControl ID="UploadControl" runat="server" OnFileUploadComplete="UploadControl_FileUploadComplete" />
    <dx:ASPxButton ID="ASPxButtonConsult" runat="server" Text="<%$ Resx:Consult %>" OnClick="ASPxButtonConsult_Click" />
    <dx:ASPxButton ID="ASPxButton2" runat="server" OnClick="ASPxButton2_Click" />
    <dx:ASPxButton ID="ASPxButton3" runat="server" OnClick="ASPxButton3_Click" />
    <dx:ASPxGridView ID="ASPxGridView2" runat="server" KeyFieldName="id" />
</asp:Content>
