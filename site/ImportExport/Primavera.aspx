<%@ Page Language="C#" AutoEventWireup="true" Inherits="time.track_portal.ImportExport.Primavera" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Register TagPrefix="uc" TagName="SelectionTree" Src="~/UserControls/SelectionTree.ascx" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ButtonImport" runat="server" OnClick="ButtonImport_Click" />
    <dx:ASPxLabel ID="ASPxLabel2" runat="server" />
    <uc:SelectionTree ID="SelectionTree" runat="server" Type="DepartmentsEmployees" />
    <dx:ASPxLabel ID="ASPxLabel5" runat="server" />
    <dx:ASPxDateEdit ID="ASPxDateEdit1" runat="server" />
    <dx:ASPxLabel ID="ASPxLabel1" runat="server" />
    <dx:ASPxDateEdit ID="ASPxDateEdit2" runat="server" />
    <dx:ASPxLabel ID="ASPxLabel3" runat="server" />
    <dx:ASPxRadioButtonList ID="ASPxRadioButtonList1" runat="server" OnSelectedIndexChanged="ASPxRadioButtonList1_SelectedIndexChanged" AutoPostBack="true"><Items><dx:ListEditItem Value="0" /><dx:ListEditItem Value="1" /><dx:ListEditItem Value="2" /><dx:ListEditItem Value="3" /></Items></dx:ASPxRadioButtonList>
    <dx:ASPxCheckBox ID="ASPxCheckBoxCreate" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxExportHolidays" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxGroupAbsences" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxDiscountMealVacations" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxMonthToExport" runat="server" OnCheckedChanged="ASPxCheckBoxMonthToExport_CheckedChanged" AutoPostBack="true" />
    <dx:ASPxLabel ID="ASPxLabelMonth" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxMonth" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelYear" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxYear" runat="server" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" />
    <dx:ASPxButton ID="ButtonCreate" runat="server" OnClick="ButtonCreate_Click" />
</asp:Content>
