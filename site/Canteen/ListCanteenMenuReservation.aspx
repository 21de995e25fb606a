<%@ Page Language="C#" AutoEventWireup="true" Inherits="ListCanteenMenuReservation" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Register Src="~/UserControls/GenericExport.ascx" TagPrefix="uc" TagName="GenericExport" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ASPxButtonConsult" runat="server" OnClick="ASPxButtonConsult_Click" />
    <dx:ASPxLabel ID="ASPxLabelMenu" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxMenu" runat="server" />
    <dx:ASPxLabel ID="ASPxLabel000" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxMonth" runat="server" OnSelectedIndexChanged="ASPxComboBoxMonth_SelectedIndexChanged" />
    <dx:ASPxLabel ID="ASPxLabel4" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxYear" runat="server" />
    <dx:ASPxLabel ID="ASPxLabel1" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxWeek" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelFilter" runat="server" />
    <dx:ASPxRadioButtonList ID="ASPxRadioButtonList" runat="server" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" />
    <uc:GenericExport ID="btnExport" runat="server" />
</asp:Content>
