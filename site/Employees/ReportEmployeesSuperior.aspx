<%@ Page Language="C#" AutoEventWireup="true" Inherits="time.track.ReportEmployeesSuperior" MasterPageFile="~/MasterPages/Site.Master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ASPxButton2" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelDepartamento" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxShowEmployeesWithoutSuperior" runat="server" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" />
</asp:Content>
