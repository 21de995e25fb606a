<%@ Page Language="C#" AutoEventWireup="true" Inherits="ReportVacationsOverall" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Register Src="~/UserControls/SelectionTree.ascx" TagPrefix="uc" TagName="SelectionTree" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ASPxButtonReport" runat="server" OnClick="ButtonGenerateReport_Click" />
    <dx:ASPxLabel ID="ASPxLabel6" runat="server" />
    <uc:SelectionTree ID="SelectionTree" runat="server" Type="DepartmentsEmployees" />
    <dx:ASPxLabel ID="ASPxLabel15" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxYear" runat="server" />
    <dx:ASPxLabel ID="ASPxLabel1" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxPeriod" runat="server" OnSelectedIndexChanged="ASPxComboBoxPeriod_SelectedIndexChanged" AutoPostBack="true" />
    <dx:ASPxLabel ID="ASPxLabel4" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxMonth" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelPeriodOption" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxPeriodOption" runat="server" />
    <dx:ASPxWebDocumentViewer ID="ASPxWebDocumentViewer1" runat="server" />
</asp:Content>
