<%@ Page Language="C#" AutoEventWireup="true" Inherits="TaskManagement_TaskManagementDetails" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Register Src="~/UserControls/SelectionTree.ascx" TagPrefix="uc" TagName="SelectionTree" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ButtonBack" runat="server" OnClick="ButtonBack_Click" />
    <dx:ASPxButton ID="ButtonSave" runat="server" OnClick="ButtonAdd_Click" />
    <dx:ASPxLabel ID="ASPxLabelName" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxName" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelCode" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxCode" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelcodeAuxiliar" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxcodeAuxiliar" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxActive" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelNameDevice" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxNameDevice" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelCostCenter" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxCostCenter" runat="server" />
    <dx:ASPxLabel ID="ASPxLabel6" runat="server" />
    <uc:SelectionTree ID="SelectionTree" runat="server" Type="DepartmentsEmployees" AllowFocusedNode="true" />
    <dx:ASPxLabel ID="ASPxLabelCard" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxCard" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelUnit" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxUnit" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelIndexType" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxIndexType" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelProfile" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxProfile" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelExpectedHours" runat="server" />
    <dx:ASPxTimeEdit ID="ASPxTimeEditExpectedHours" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelMinEmployees" runat="server" />
    <dx:ASPxSpinEdit ID="ASPxSpinEditMinEmployees" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelMaxEmployees" runat="server" />
    <dx:ASPxSpinEdit ID="ASPxSpinEditMaxEmployees" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelBarcodeNumber" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxBarcodeNumber" runat="server" />
    <dx:ASPxButton ID="ASPxButtonGenerateBarcode" runat="server" OnClick="ASPxButtonGenerateBarcode_Click" />
    <dx:ASPxLabel ID="ASPxLabelObservations" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxObservations" runat="server" />
    <dx:ASPxImage ID="ASPxImagePhoto" runat="server" />
    <dx:ASPxUploadControl ID="UploadControl" runat="server" OnFileUploadComplete="UploadControl_FileUploadComplete" />
    <dx:ASPxButton ID="ASPxButtonDeletePhoto" runat="server" Text="<%$ Resx:Delete %>" OnClick="ASPxButtonDeletePhoto_Click" />
    <dx:ASPxLabel ID="ASPxLabelMachines" runat="server" />
    <dx:ASPxCheckBoxList ID="ASPxCheckBoxListMachines" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelSectors" runat="server" Text="<%$ Resx:Sectors %>" />
    <dx:ASPxCheckBoxList ID="ASPxCheckBoxListSectors" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelIndexValue" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxIndexValue" runat="server" />
</asp:Content>
