<%@ Page Language="C#" AutoEventWireup="true" Inherits="Common_DashTelework" MasterPageFile="~/MasterPages/Site.Master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxDateEdit ID="ASPxDateEditDatedashboard" runat="server" />
    <div id="divOnlineTelework" runat="server"></div>
</asp:Content>
