<%@ Page Language="C#" AutoEventWireup="true" Inherits="Schedules_SchedulesChangesBetweenEmployees" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Register Src="~/UserControls/SelectionTree.ascx" TagPrefix="uc" TagName="SelectionTree" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelEmployee1" runat="server" Text="<%$ Resx:Employee %>" />
    <uc:SelectionTree ID="SelectionTree1" runat="server" Type="DepartmentsEmployees" AllowFocusedNode="true" />
    <uc:SelectionTree ID="SelectionTree2" runat="server" Type="DepartmentsEmployeesOfTheDepartment" AllowFocusedNode="true" />
    <dx:ASPxLabel ID="ASPxLabelDate" runat="server" />
    <dx:ASPxDateEdit ID="ASPxDateEdit" runat="server" />
    <dx:ASPxButton ID="ASPxButtonConsult" runat="server" Text="<%$ Resx:Consult %>" OnClick="ASPxButtonConsult_Click" />
    <dx:ASPxTextBox ID="ASPxTextBoxEmployee1IdSchedule" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxEmployee1Schedule" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxEmployee2IdSchedule" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxEmployee2Schedule" runat="server" />
    <dx:ASPxButton ID="ButtonAddSchedule" runat="server" Text="<%$ Resx:New %>" OnClick="ButtonAddSchedule_Click" />
    <dx:ASPxButton ID="ButtonSave" runat="server" OnClick="ButtonChange_Click" />
    <dx:ASPxButton ID="ButtonCancelar" runat="server" Text="<%$ Resx:Cancel %>" OnClick="ButtonCancelar_Click" />
</asp:Content>
