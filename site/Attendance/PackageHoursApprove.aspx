<%@ Page Language="C#" AutoEventWireup="true" Inherits="time.track.portal.PackageHoursApprove" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Register Src="~/UserControls/GenericExport.ascx" TagPrefix="uc" TagName="GenericExport" %>
<%@ Register Src="~/UserControls/SelectionTree.ascx" TagPrefix="uc" TagName="SelectionTree" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ASPxButton2" runat="server" OnClick="ASPxButtonConsult_Click" />
    <dx:ASPxLabel ID="ASPxLabelDepartamento" runat="server" />
    <uc:SelectionTree ID="SelectionTree" runat="server" Type="DepartmentsEmployees" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxShowDeleted" runat="server" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" OnCustomButtonInitialize="ASPxGridView1_CustomButtonInitialize" OnRowDeleting="ASPxGridView1_RowDeleting" OnCustomCallback="ASPxGridView1_CustomCallback" />
    <uc:GenericExport ID="btnExport" runat="server" />
    <dx:ASPxButton ID="ASPxButtonApproveSelected" runat="server" OnClick="ASPxButtonApproveSelected_Click" />
    <dx:ASPxButton ID="ASPxButtonDeleteSelected" runat="server" OnClick="ASPxButtonDeleteSelected_Click" />
</asp:Content>
