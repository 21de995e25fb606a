<%@ Page Language="C#" AutoEventWireup="true" Inherits="CanteenMenuReservation" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Register Src="~/UserControls/SelectionTree.ascx" TagPrefix="uc" TagName="SelectionTree" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <dx:ASPxComboBox ID="ASPxComboBoxMenu" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxMonth" runat="server" OnSelectedIndexChanged="ASPxComboBoxMonth_SelectedIndexChanged" AutoPostBack="true" />
    <dx:ASPxComboBox ID="ASPxComboBoxWeek" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxYear" runat="server" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" OnHtmlRowPrepared="ASPxGridView1_HtmlRowPrepared" />
    <dx:ASPxLabel ID="ASPxLabelEmployees" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <uc:SelectionTree ID="SelectionTree" runat="server" />
</asp:Content>
