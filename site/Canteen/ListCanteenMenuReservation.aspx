<%@ Page Language="C#" AutoEventWireup="true" Inherits="ListCanteenMenuReservation" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Register Src="~/UserControls/GenericExport.ascx" TagPrefix="uc" TagName="GenericExport" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ButtonNew" runat="server" Text="<%$ Resx:New %>" OnClick="ButtonNew_Click" />
    <dx:ASPxButton ID="ASPxButtonConsult" runat="server" Text="<%$ Resx:Consult %>" OnClick="ASPxButtonConsult_Click" />
    <dx:ASPxLabel ID="ASPxLabelMenu" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxMenu" runat="server" />
    <dx:ASPxLabel ID="ASPxLabel000" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxMonth" runat="server" OnSelectedIndexChanged="ASPxComboBoxMonth_SelectedIndexChanged" AutoPostBack="true" />
    <dx:ASPxLabel ID="ASPxLabel4" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxYear" runat="server" />
    <dx:ASPxLabel ID="ASPxLabel1" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxWeek" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelFilter" runat="server" Text="<%$ Resx:Filter %>" />
    <dx:ASPxRadioButtonList ID="ASPxRadioButtonList" runat="server" SelectedIndex="0"><Items><dx:ListEditItem Value="4" /><dx:ListEditItem Value="3" /></Items></dx:ASPxRadioButtonList>
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" KeyFieldName="id"><Columns><dx:GridViewDataTextColumn FieldName="number" Name="number" /><dx:GridViewDataTextColumn FieldName="name" Name="name" /><dx:GridViewDataDateColumn FieldName="date" Name="date" /><dx:GridViewDataTextColumn FieldName="submenuNumber" Name="submenuNumber" /><dx:GridViewDataTextColumn FieldName="plateType" Name="typeName" /><dx:GridViewDataTextColumn FieldName="plate" Name="plates" /><dx:GridViewDataCheckColumn FieldName="checkIn" /></Columns></dx:ASPxGridView>
    <uc:GenericExport ID="btnExport" runat="server" />
</asp:Content>
