<%@ Page Language="C#" AutoEventWireup="true" Inherits="CanteenMenuReservation" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Import Namespace="time.track.logic.Resources.Localization" %>
<%@ Register Src="~/UserControls/SelectionTree.ascx" TagPrefix="uc" TagName="SelectionTree" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <dx:ASPxComboBox ID="ASPxComboBoxMenu" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxMonth" runat="server" OnSelectedIndexChanged="ASPxComboBoxMonth_SelectedIndexChanged" AutoPostBack="true" />
    <dx:ASPxComboBox ID="ASPxComboBoxWeek" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxYear" runat="server" />
    <dx:ASPxButton ID="ASPxButtonConsult" runat="server" Text="<%$ Resx:Consult %>" OnClick="ASPxButtonConsult_Click" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" KeyFieldName="id" OnHtmlRowPrepared="ASPxGridView1_HtmlRowPrepared"><Columns><dx:GridViewDataDateColumn FieldName="date" Name="date" /><dx:GridViewDataTextColumn FieldName="submenuNumber" Name="submenuNumber" /><dx:GridViewDataTextColumn FieldName="plateType" Name="typeName" /><dx:GridViewDataTextColumn FieldName="plate" Name="plates" /><dx:GridViewDataTextColumn FieldName="reservation" Name="reservation"><DataItemTemplate><asp:Image ID="ImageNotReserved" runat="server" /><asp:Image ID="ImageReserved" runat="server" /><asp:ImageButton ID="ImageMakereservation" runat="server" OnCommand="ImageMakereservation_Command" CommandArgument='<%# Eval("id") %>' AlternateText='<%# Resx.Reserve %>' /><asp:ImageButton ID="ImageCancelReservation" runat="server" OnCommand="ImageCancelReservation_Command" CommandArgument='<%# Eval("id") + ";" + Eval("idCanteenMenuReservations") %>' AlternateText='<%# Resx.Cancel %>' /></DataItemTemplate></dx:GridViewDataTextColumn></Columns></dx:ASPxGridView>
    <dx:ASPxLabel ID="ASPxLabelEmployees" runat="server" Text="<%$ Resx:Employees %>" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <uc:SelectionTree ID="SelectionTree" runat="server" Type="DepartmentsEmployees" AllowFocusedNode="true" />
</asp:Content>
