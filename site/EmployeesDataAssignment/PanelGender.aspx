<%@ Page Language="C#" AutoEventWireup="true" Inherits="time.track_portal.EmployeesDataAssignment.PanelGender" MasterPageFile="~/MasterPages/Popups.master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <dx:ASPxLabel ID="ASPxLabel1" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxGender" runat="server"><Items><dx:ListEditItem Text="<%$ Resx:Male %>" Value="0" /><dx:ListEditItem Text="<%$ Resx:Female %>" Value="1" /></Items></dx:ASPxComboBox>
    <dx:ASPxButton ID="ButtonSave" runat="server" OnClick="ButtonSave_Click" />
</asp:Content>
