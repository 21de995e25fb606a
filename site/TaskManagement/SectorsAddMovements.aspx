<%@ Page Language="C#" AutoEventWireup="true" Inherits="TaskManagement_SectorsAddMovements" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Register Src="~/UserControls/SelectionTree.ascx" TagPrefix="uc" TagName="SelectionTree" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxSector" runat="server" OnSelectedIndexChanged="ASPxComboBoxSector_SelectedIndexChanged" AutoPostBack="true" />
    <dx:ASPxComboBox ID="ASPxComboBoxTasks" runat="server" OnSelectedIndexChanged="ASPxComboBoxTasks_SelectedIndexChanged" AutoPostBack="true" />
    <dx:ASPxDateEdit ID="ASPxDateEditStartDate" runat="server" />
    <dx:ASPxDateEdit ID="ASPxDateEditEndDate" runat="server" />
    <dx:ASPxDropDownEdit ID="ASPxDropDownEditDaysToRepeat" runat="server"><DropDownWindowTemplate><dx:ASPxListBox ID="listBox" runat="server" SelectionMode="CheckColumn" /></DropDownWindowTemplate></dx:ASPxDropDownEdit>
    <dx:ASPxMemo ID="ASPxMemoobservations" runat="server" />
    <dx:ASPxTimeEdit ID="ASPxTimeEditBreakHours" runat="server" />
    <dx:ASPxTimeEdit ID="ASPxTimeEditDriveHours" runat="server" />
    <dx:ASPxTimeEdit ID="ASPxTimeEditExtraHours" runat="server" />
    <uc:SelectionTree ID="SelectionTree" runat="server" Type="SectorsAddMovements" />
    <dx:ASPxButton ID="ASPxButtonSave" runat="server" Text="<%$ Resx:Save %>" OnClick="ASPxButtonSave_Click" />
</asp:Content>
