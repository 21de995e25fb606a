<%@ Page Language="C#" AutoEventWireup="true" Inherits="time.track_portal.Common.About" MasterPageFile="~/MasterPages/Site.Master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <h3 id="aboutTitleText" runat="server"></h3>
    <dx:ASPxLabel ID="ASPxLabelUsers" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelLogins" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelTerminals" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelSMSAcquired" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelSMSSent" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelSMSAvailable" runat="server" />
    <dx:ASPxLabel ID="modulo_cloudservice" runat="server" />
    <dx:ASPxLabel ID="modulo_dashboardbi" runat="server" />
    <dx:ASPxLabel ID="modulo_teletrabalho" runat="server" />
    <dx:ASPxLabel ID="modulo_gestao_tarefas" runat="server" />
    <dx:ASPxLabel ID="modulo_api" runat="server" />
    <a id="companyUrl" runat="server"><span id="companyUrlText" runat="server"></span></a>
    <a id="siteUrl" runat="server"><span id="siteUrlText" runat="server"></span></a>
    <a id="helpdeskUrl" runat="server"><span id="helpdeskUrlText" runat="server"></span></a>
    <dx:ASPxLabel ID="ASPxLabelVersion" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelHardwareID" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelCopyright" runat="server" />
    <a id="appStoreUrl" runat="server"></a>
    <a id="googlePlayUrl" runat="server"></a>
</asp:Content>
