<%@ Page Language="C#" AutoEventWireup="true" Inherits="time.track_portal.Employees.PanelMakeMovement" MasterPageFile="~/MasterPages/Site.Master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <input type="hidden" id="Hidden1" runat="server" />
    <input type="hidden" id="Hidden2" runat="server" />
    <input type="hidden" id="Hidden3" runat="server" />
    <input type="hidden" id="Hidden4" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxSendPosition" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelWorkCode" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxWorkCode" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelJustification" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxMovimentsReasons" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelObservations" runat="server" />
    <dx:ASPxMemo ID="ASPxMemoJustification" runat="server" />
</asp:Content>
