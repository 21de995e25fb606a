<%@ Page Language="C#" AutoEventWireup="true" Inherits="AuxiliaryTables_CostCenterDetails" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Register Src="~/UserControls/SelectionTree.ascx" TagPrefix="uc" TagName="SelectionTree" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelName" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxName" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelDescription" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxDescription" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelCode" runat="server" />
    <dx:ASPxTextBox ID="ASPxTextBoxCode" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelCostCenter" runat="server" />
    <uc:SelectionTree ID="SelectionTree" runat="server" Type="CostCenters" AllowFocusedNode="true" />
    <dx:ASPxButton ID="ButtonSave" runat="server" OnClick="ButtonAdd_Click" />
    <dx:ASPxButton ID="ButtonBack" runat="server" OnClick="ButtonBack_Click" />
</asp:Content>
