<%@ Page Language="C#" AutoEventWireup="true" Inherits="time.track_portal.EmployeesDataAssignment.PanelAutomaticInOut" MasterPageFile="~/MasterPages/Popups.master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <dx:ASPxLabel ID="ASPxLabel1" runat="server" />
    <dx:ASPxDateEdit ID="ASPxDateEdit1" runat="server" />
    <dx:ASPxLabel ID="ASPxLabel2" runat="server" />
    <dx:ASPxDateEdit ID="ASPxDateEdit2" runat="server" />
    <dx:ASPxLabel ID="ASPxLabel3" runat="server" />
    <dx:ASPxTimeEdit ID="ASPxTimeEdit1" runat="server" />
    <dx:ASPxLabel ID="ASPxLabel4" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxType" runat="server" />
    <dx:ASPxLabel ID="ASPxLabel5" runat="server" />
    <dx:ASPxCheckBoxList ID="ASPxCheckBoxListDays" runat="server"><Items><dx:ListEditItem Value="1" /><dx:ListEditItem Value="2" /><dx:ListEditItem Value="3" /><dx:ListEditItem Value="4" /><dx:ListEditItem Value="5" /><dx:ListEditItem Value="6" /><dx:ListEditItem Value="7" /></Items></dx:ASPxCheckBoxList>
    <dx:ASPxButton ID="ButtonSave" runat="server" OnClick="ButtonSave_Click" />
</asp:Content>
