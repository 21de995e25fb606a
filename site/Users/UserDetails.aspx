<%@ Page Language="C#" AutoEventWireup="true" Inherits="UserDetails" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Register Src="~/UserControls/SelectionTree.ascx" TagPrefix="uc" TagName="SelectionTree" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ButtonBack" runat="server" OnClick="ButtonBack_Click" />
    <dx:ASPxButton ID="ButtonSave" runat="server" OnClick="ButtonSave_Click" />
    <dx:ASPxLabel ID="ASPxLabelEmployee" runat="server" />
    <uc:SelectionTree ID="SelectionTree" runat="server" Type="DepartmentsEmployees" AllowFocusedNode="true" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxActive" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxAdminApproval" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxAutomaticApproval" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelRoles" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxRoles" runat="server" TextField="Name" ValueField="IdRoles" OnSelectedIndexChanged="ASPxComboBoxRoles_SelectedIndexChanged" AutoPostBack="true" />
    <dx:ASPxLabel ID="ASPxLabelDepartments" runat="server" />
    <uc:SelectionTree ID="SelectionTree1" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelDevices" runat="server" />
    <dx:ASPxDropDownEdit ID="ASPxDropDownEdit1" runat="server"><DropDownWindowTemplate><dx:ASPxListBox ID="listBox" runat="server" TextField="Name" ValueField="IdDevices" SelectionMode="CheckColumn" /></DropDownWindowTemplate></dx:ASPxDropDownEdit>
    <dx:ASPxLabel ID="ASPxLabel" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBox" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelAD" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxAD" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxNeed2FA" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelP" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxP" runat="server" Password="true" />
    <dx:ASPxLabel ID="ASPxLabelRP" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxRP" runat="server" Password="true" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxChangePasswordNextLogin" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxAllReasonsAvailable" runat="server" OnCheckedChanged="ASPxCheckBoxAllReasonsAvailable_CheckedChanged" AutoPostBack="true" />
    <dx:ASPxLabel ID="ASPxLabelReason" runat="server" />
    <dx:ASPxDropDownEdit ID="ASPxDropDownEditUserReason" runat="server"><DropDownWindowTemplate><dx:ASPxListBox ID="ASPxListBoxUserReason" runat="server" TextField="Name" ValueField="IdReasons" SelectionMode="CheckColumn" /></DropDownWindowTemplate></dx:ASPxDropDownEdit>
    <dx:ASPxCheckBox ID="ASPxCheckBoxallScalesAvailable" runat="server" OnCheckedChanged="ASPxCheckBoxallScalesAvailable_CheckedChanged" AutoPostBack="true" />
    <dx:ASPxLabel ID="ASPxLabelUsersScales" runat="server" />
    <dx:ASPxDropDownEdit ID="ASPxDropDownEditUsersScales" runat="server"><DropDownWindowTemplate><dx:ASPxListBox ID="ASPxListBoxUsersScales" runat="server" TextField="Name" ValueField="Id_ScalesServices" SelectionMode="CheckColumn" /></DropDownWindowTemplate></dx:ASPxDropDownEdit>
    <asp:Label ID="LabelTasks" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxallSectorsAvailable" runat="server" OnCheckedChanged="ASPxCheckBoxallSectorsAvailable_CheckedChanged" AutoPostBack="true" />
    <dx:ASPxLabel ID="ASPxLabelUsersSectors" runat="server" />
    <dx:ASPxDropDownEdit ID="ASPxDropDownEditUsersSectors" runat="server"><DropDownWindowTemplate><dx:ASPxListBox ID="ASPxListBoxUsersSectors" runat="server" TextField="Name" ValueField="IdSectors" SelectionMode="CheckColumn" /></DropDownWindowTemplate></dx:ASPxDropDownEdit>
    <dx:ASPxLabel ID="ASPxLabelCostCenter" runat="server" />
    <uc:SelectionTree ID="SelectionTree2" runat="server" Type="CostCenters" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxAllowCloseTasks" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxshowAllTasks" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxshowAllSectorOnSectorsAddMovements" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxnotAppearOnSectorsAddMovements" runat="server" />
</asp:Content>
