<%@ Page Language="C#" AutoEventWireup="true" Inherits="PanelEditMonthPlane" MasterPageFile="~/MasterPages/Site.Master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxButton ID="ASPxButtonRefreshProfile" runat="server" OnClick="ASPxButtonRefreshProfile_Click" />
    <dx:ASPxButton ID="ButtonNew" runat="server" OnClick="ButtonNew_Click" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" />
</asp:Content>
