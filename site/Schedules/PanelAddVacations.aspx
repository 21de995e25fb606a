<%@ Page Language="C#" AutoEventWireup="true" Inherits="PanelAddVacations" MasterPageFile="~/MasterPages/Popups.master" %>
<%@ Register Src="~/UserControls/SelectionTree.ascx" TagPrefix="uc" TagName="SelectionTree" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxLabel ID="ASPxLabelEmployees" runat="server" />
    <uc:SelectionTree ID="SelectionTree" runat="server" Type="DepartmentsEmployees" />
    <dx:ASPxLabel ID="ASPxLabelDateStart" runat="server" />
    <dx:ASPxDateEdit ID="ASPxDateEdit1" runat="server" OnDateChanged="ASPxDateEdit1_DateChanged" AutoPostBack="true" />
    <dx:ASPxLabel ID="ASPxLabelDescription" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxDescription" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelType" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxType" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelDateEnd" runat="server" />
    <dx:ASPxDateEdit ID="ASPxDateEdit2" runat="server" OnDateChanged="ASPxDateEdit2_DateChanged" AutoPostBack="true" />
    <dx:ASPxLabel ID="ASPxLabelNumberDays" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelCountDays" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelVacationDays" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelVacationDaysNumber" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelFaultDays" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelFaultDaysNumber" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelUsedDays" runat="server" Text="<%$ Resx:UsedDays %>" />
    <dx:ASPxLabel ID="ASPxLabelUsedDaysNumber" runat="server" />
    <dx:ASPxButton ID="ButtonBack" runat="server" OnClick="ButtonBack_Click" />
    <dx:ASPxButton ID="ButtonSave" runat="server" OnClick="ButtonAdd_Click" />
</asp:Content>
