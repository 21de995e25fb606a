<%@ Page Language="C#" AutoEventWireup="true" Inherits="time.track_portal.EmployeesDataAssignment.PanelLeaders" MasterPageFile="~/MasterPages/Popups.master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <dx:ASPxLabel ID="ASPxLabel1" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxLeader" runat="server" TextField="Name" ValueField="IdEmployees" />
    <dx:ASPxLabel ID="ASPxLabel2" runat="server" />
    <dx:ASPxSpinEdit ID="ASPxSpinEditLevel" runat="server" />
    <dx:ASPxCheckBoxList ID="ASPxCheckBoxListTypes" runat="server"><Items><dx:ListEditItem Value="0" /><dx:ListEditItem Value="1" /><dx:ListEditItem Value="2" /><dx:ListEditItem Value="3" Text="<%$ Resx:Expenses %>" /></Items></dx:ASPxCheckBoxList>
    <dx:ASPxButton ID="ButtonSave" runat="server" OnClick="ButtonSave_Click" />
</asp:Content>
