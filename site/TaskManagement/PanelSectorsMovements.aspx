<%@ Page Language="C#" AutoEventWireup="true" Inherits="TaskManagement_PanelSectorsMovements" MasterPageFile="~/MasterPages/Popups.master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <dx:ASPxLabel ID="ASPxLabelTask" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelTaskName" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelSector" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelSectorName" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelEmployee" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxEmployee" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelMachine" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxMachine" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelStartDate" runat="server" />
    <dx:ASPxDateEdit ID="ASPxDateEditStartDate" runat="server" EditFormatString="yyyy-MM-dd HH:mm" />
    <dx:ASPxLabel ID="ASPxLabelEndDate" runat="server" />
    <dx:ASPxDateEdit ID="ASPxDateEditEndDate" runat="server" EditFormatString="yyyy-MM-dd HH:mm" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxDone" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelobservations" runat="server" />
    <dx:ASPxMemo ID="ASPxMemoobservations" runat="server" />
    <dx:ASPxButton ID="ButtonSave" runat="server" OnClick="ButtonSave_Click" />
</asp:Content>
