<%@ Page Language="C#" AutoEventWireup="true" Inherits="Schedules_ChangeWorkPlane" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Register Src="~/UserControls/SelectionTree.ascx" TagPrefix="uc" TagName="SelectionTree" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ButtonBack" runat="server" OnClick="ButtonCancelar_Click" />
    <dx:ASPxButton ID="ButtonSave" runat="server" OnClick="ButtonChange_Click" />
    <dx:ASPxButton ID="ASPxButtonConsult" runat="server" Text="<%$ Resx:Consult %>" OnClick="ASPxButtonConsult_Click" />
    <dx:ASPxLabel ID="ASPxLabelEmployee" runat="server" />
    <uc:SelectionTree ID="SelectionTree" runat="server" Type="DepartmentsEmployees" AllowFocusedNode="true" />
    <dx:ASPxLabel ID="ASPxLabelDate" runat="server" />
    <dx:ASPxDateEdit ID="ASPxDateEdit1" runat="server" />
    <asp:Label ID="Label12" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelOldSchedule" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxOldSchedule" runat="server" />
    <dx:ASPxTextBox ID="tbIdOldSchedule" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelNewSchedule" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxNewSchedule" runat="server" />
    <dx:ASPxButton ID="ButtonAddSchedule" runat="server" Text="<%$ Resx:New %>" OnClick="ButtonAddSchedule_Click" />
</asp:Content>
