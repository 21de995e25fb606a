<%@ Page Language="C#" AutoEventWireup="true" Inherits="time.track.portal.TaskManagement_SectorsDetails" MasterPageFile="~/MasterPages/Site.Master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ButtonSave" runat="server" OnClick="ButtonAdd_Click" />
    <dx:ASPxButton ID="ButtonBack" runat="server" OnClick="ButtonBack_Click" />
    <dx:ASPxLabel ID="ASPxLabelName" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxName" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelNumber" runat="server" />
    <dx:ASPxSpinEdit ID="ASPxSpinEditNumber" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelCode" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxCode" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxActive" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxLastSector" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelSectorsDependent" runat="server" />
    <dx:ASPxCheckBoxList ID="ASPxCheckBoxSectorsDependent" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelMachines" runat="server" />
    <dx:ASPxCheckBoxList ID="ASPxCheckBoxListMachines" runat="server" />
</asp:Content>
