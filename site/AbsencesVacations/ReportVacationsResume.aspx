<%@ Page Language="C#" AutoEventWireup="true" Inherits="ReportVacationsResume" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Register Src="~/UserControls/SelectionTree.ascx" TagPrefix="uc" TagName="SelectionTree" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxLabel ID="ASPxLabel1" runat="server" />
    <uc:SelectionTree ID="SelectionTree" runat="server" Type="DepartmentsEmployees" />
    <dx:ASPxLabel ID="ASPxLabel6" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxYear" runat="server" />
    <dx:ASPxButton ID="ASPxButtonReport" runat="server" OnClick="Button1_Click" />
    <dx:ASPxWebDocumentViewer ID="ASPxWebDocumentViewer1" runat="server" />
</asp:Content>
