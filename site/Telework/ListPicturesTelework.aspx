<%@ Page Language="C#" AutoEventWireup="true" Inherits="Telework_ListPicturesTelework" MasterPageFile="~/MasterPages/Site.Master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ASPxButtonConsult" runat="server" OnClick="ButtonRefreshData_Click" />
    <dx:ASPxLabel ID="ASPxLabel1" runat="server" />
    <dx:ASPxRadioButtonList ID="ASPxRadioButtonList1" runat="server" OnSelectedIndexChanged="ASPxRadioButtonList1_SelectedIndexChanged" AutoPostBack="true" />
    <dx:ASPxGridView ID="gridList" runat="server" />
</asp:Content>
