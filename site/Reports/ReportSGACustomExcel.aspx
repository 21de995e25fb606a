<%@ Page Language="C#" AutoEventWireup="true" Inherits="ReportSGACustomExcel" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Register Src="~/UserControls/SelectionTree.ascx" TagPrefix="uc" TagName="SelectionTree" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxLabel ID="ASPxLabel1" runat="server" />
    <uc:SelectionTree ID="SelectionTree" runat="server" Type="DepartmentsEmployees" />
    <dx:ASPxLabel ID="ASPxLabel3" runat="server" />
    <dx:ASPxDateEdit ID="ASPxDateEdit1" runat="server" />
    <dx:ASPxLabel ID="ASPxLabel2" runat="server" />
    <dx:ASPxDateEdit ID="ASPxDateEdit2" runat="server" />
    <dx:ASPxButton ID="ASPxButtonGenerate" runat="server" Text="<%$ Resx:GenerateReport %>" OnClick="ASPxButtonConsult_Click" />
    <asp:ImageButton ID="ImageButtonXLS" runat="server" AlternateText="<%$ Resx:Export %>" OnClick="ImageButtonXLS_Click" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" />
</asp:Content>
