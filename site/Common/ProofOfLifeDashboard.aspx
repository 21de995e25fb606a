<%@ Page Language="C#" AutoEventWireup="true" Inherits="Common_ProofOfLifeDashboard" MasterPageFile="~/MasterPages/Site.Master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ASPxButtonConsult" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelStartDate" runat="server" />
    <dx:ASPxDateEdit ID="ASPxDateEditStartDate" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelEndDate" runat="server" />
    <dx:ASPxDateEdit ID="ASPxDateEditEndDate" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelFilter" runat="server" />
    <dx:ASPxRadioButtonList ID="ASPxRadioButtonList" runat="server" />
    <div id="divSideBar" runat="server"></div>
</asp:Content>
