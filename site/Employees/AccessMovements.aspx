<%@ Page Language="C#" AutoEventWireup="true" Inherits="AccessMovements" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Register Src="~/UserControls/GenericExport.ascx" TagPrefix="uc" TagName="GenericExport" %>
<%@ Register Src="~/UserControls/SelectionTree.ascx" TagPrefix="uc" TagName="SelectionTree" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ASPxButtonConsult" runat="server" OnClick="ASPxButtonConsult_Click" />
    <dx:ASPxLabel ID="ASPxLabelEmployees" runat="server" />
    <uc:SelectionTree ID="SelectionTree" runat="server" Type="DepartmentsEmployees" />
    <dx:ASPxLabel ID="ASPxLabelStartDate" runat="server" />
    <dx:ASPxDateEdit ID="ASPxDateEditStartDate" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelEndDate" runat="server" />
    <dx:ASPxDateEdit ID="ASPxDateEditEndDate" runat="server" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server"><Columns><dx:GridViewDataTextColumn Name="number" FieldName="Number" /><dx:GridViewDataTextColumn Name="name" FieldName="Name" /><dx:GridViewDataDateColumn Name="date" FieldName="Date" /><dx:GridViewDataComboBoxColumn Name="movementType" FieldName="MovimentType"><PropertiesComboBox TextField="Name" ValueField="IdMovimentsType" ValueType="System.Guid" /></dx:GridViewDataComboBoxColumn><dx:GridViewDataComboBoxColumn Name="terminal" FieldName="Device"><PropertiesComboBox TextField="Name" ValueField="IdDevices" ValueType="System.Guid" /></dx:GridViewDataComboBoxColumn><dx:GridViewDataComboBoxColumn FieldName="IdUser" Caption="<%$ Resx:User %>"><PropertiesComboBox TextField="Name" ValueField="IdUsers" ValueType="System.Guid" /></dx:GridViewDataComboBoxColumn><dx:GridViewDataTextColumn Name="justification" FieldName="Justification" /></Columns></dx:ASPxGridView>
    <uc:GenericExport ID="btnExport" runat="server" />
</asp:Content>
