<%@ Page Language="C#" AutoEventWireup="true" Inherits="time.track.ReportEmployeesAbsences" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Register Src="~/UserControls/SelectionTree.ascx" TagPrefix="uc" TagName="SelectionTree" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ASPxButtonReport" runat="server" OnClick="Button1_Click" />
    <dx:ASPxLabel ID="ASPxLabelDep" runat="server" />
    <uc:SelectionTree ID="SelectionTree" runat="server" Type="DepartmentsEmployees" />
    <dx:ASPxLabel ID="ASPxLabel2" runat="server" />
    <dx:ASPxDateEdit ID="ASPxDateEdit1" runat="server" OnDateChanged="ASPxDateEdit1_DateChanged" AutoPostBack="true" />
    <dx:ASPxLabel ID="ASPxLabel1" runat="server" />
    <dx:ASPxDateEdit ID="ASPxDateEdit2" runat="server" />
    <dx:ASPxWebDocumentViewer ID="ASPxWebDocumentViewer1" runat="server" />
</asp:Content>
