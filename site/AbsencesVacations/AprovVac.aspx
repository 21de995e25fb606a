<%@ Page Language="C#" AutoEventWireup="true" Inherits="WorkFlow_AprovVac" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Register Src="~/UserControls/GenericExport.ascx" TagPrefix="uc" TagName="GenericExport" %>
<%@ Register Src="~/UserControls/SelectionTree.ascx" TagPrefix="uc" TagName="SelectionTree" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ASPxButtonRecalc" runat="server" OnClick="ASPxButtonRecalc_Click" />
    <dx:ASPxButton ID="ASPxButtonConsult" runat="server" OnClick="ASPxButtonConsult_Click" />
    <dx:ASPxLabel ID="ASPxLabelDepartamento" runat="server" />
    <uc:SelectionTree ID="SelectionTree" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelYear" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxYear" runat="server" OnSelectedIndexChanged="ASPxComboBoxYear_SelectedIndexChanged" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" OnHtmlRowCreated="ASPxGridView1_HtmlRowCreated" />
    <uc:GenericExport ID="btnExport" runat="server" />
</asp:Content>
