<%@ Page Language="C#" AutoEventWireup="true" Inherits="time.track_portal.Employees.PanelAddMovimentsMultipleEmployees" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Register Src="~/UserControls/SelectionTree.ascx" TagPrefix="uc" TagName="SelectionTree" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxButton ID="ButtonSave" runat="server" OnClick="ButtonSave_Click" />
    <div id="employeeTree" runat="server">
    <dx:ASPxLabel ID="ASPxLabelDepartamento" runat="server" />
    <uc:SelectionTree ID="SelectionTree" runat="server" Type="DepartmentsEmployees" />
    </div>
    <dx:ASPxLabel ID="ASPxLabelDateText" runat="server" />
    <dx:ASPxDateEdit ID="ASPxDateEdit" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelTime1" runat="server" />
    <dx:ASPxTimeEdit ID="ASPxTimeEdit1" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelType1" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxType1" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelWorkCode" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxWorkCode" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelMovimentsReasons" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxMovimentsReasons" runat="server" OnValueChanged="ASPxComboBoxMovimentsReasons_ValueChanged" AutoPostBack="true" />
    <dx:ASPxLabel ID="ASPxLabelJustification1" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxJustification1" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxApproved" runat="server" />
</asp:Content>
