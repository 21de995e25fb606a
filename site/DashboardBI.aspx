<%@ Page Language="C#" AutoEventWireup="true" Inherits="time.track.portal.DashboardBI" MasterPageFile="~/MasterPages/Site.Master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:Panel ID="MainPanel" runat="server">
        <dx:ASPxDashboard ID="ASPxDashboard1" runat="server" />
    </asp:Panel>
</asp:Content>
