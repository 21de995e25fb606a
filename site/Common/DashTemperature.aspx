<%@ Page Language="C#" AutoEventWireup="true" Inherits="Common_DashTemperature" MasterPageFile="~/MasterPages/Site.Master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxLabel ID="ASPxLabel1" runat="server" />
    <dx:ASPxRadioButtonList ID="ASPxRadioButtonList" runat="server" OnSelectedIndexChanged="ASPxRadioButtonList_SelectedIndexChanged" AutoPostBack="true" />
    <div id="divOnlineTemperatureNormal" runat="server"></div>
    <div id="divOnlineTemperatureElevated" runat="server"></div>
</asp:Content>
