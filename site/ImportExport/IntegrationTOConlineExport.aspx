<%@ Page Language="C#" AutoEventWireup="true" Inherits="time.track_portal.ImportExport.IntegrationTOConlineExport" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Register TagPrefix="uc" TagName="SelectionTree" Src="~/UserControls/SelectionTree.ascx" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ASPxButtonHideConsult" runat="server" OnClick="ASPxButtonHideConsult_Click" />
    <dx:ASPxButton ID="ButtonImport" runat="server" Text="<%$ Resx:Import %>" OnClick="ButtonImport_Click" />
    <dx:ASPxButton ID="ASPxButtonConsult" runat="server" Text="<%$ Resx:Consult %>" OnClick="ASPxButtonConsult_Click" />
    <dx:ASPxButton ID="ASPxButtonExport" runat="server" Text="<%$ Resx:Export %>" OnClick="ASPxButtonExport_Click" />
    <dx:ASPxLabel ID="ASPxLabel2" runat="server" />
    <uc:SelectionTree ID="SelectionTree" runat="server" Type="DepartmentsEmployees" />
    <dx:ASPxLabel ID="ASPxLabel5" runat="server" />
    <dx:ASPxDateEdit ID="ASPxDateEdit1" runat="server" />
    <dx:ASPxLabel ID="ASPxLabel1" runat="server" />
    <dx:ASPxDateEdit ID="ASPxDateEdit2" runat="server" />
    <dx:ASPxUploadControl ID="UploadControl" runat="server" OnFileUploadComplete="UploadControl_FileUploadComplete" />
    <dx:ASPxLabel ID="ASPxLabelFile" runat="server" Text="<%$ Resx:File %>" />
    <dx:ASPxTextBox ID="ASPxTextBoxFile" runat="server" />
    <dx:ASPxLabel ID="ASPxLabel3" runat="server" />
    <dx:ASPxRadioButtonList ID="ASPxRadioButtonList1" runat="server"><Items><dx:ListEditItem Value="0" /><dx:ListEditItem Value="1" /><dx:ListEditItem Value="2" /><dx:ListEditItem Value="3" /></Items></dx:ASPxRadioButtonList>
    <dx:ASPxCheckBox ID="ASPxCheckBoxVacationsOnDays" runat="server" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" />
</asp:Content>
