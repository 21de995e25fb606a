<%@ Page Language="C#" AutoEventWireup="true" Inherits="EditTypeExtraHours" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Register Src="~/UserControls/GenericExport.ascx" TagPrefix="uc" TagName="GenericExport" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ASPxButtonSave" runat="server" OnClick="ASPxButtonSave_Click" />
    <dx:ASPxLabel ID="ASPxLabelCountry" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxCountry" runat="server" OnValueChanged="ASPxComboBoxCountry_ValueChanged" AutoPostBack="true" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" KeyFieldName="IdTypeExtraHours" OnRowUpdating="ASPxGridView1_RowUpdating"><Columns><dx:GridViewCommandColumn Name="buttons" ShowEditButton="true"></dx:GridViewCommandColumn><dx:GridViewDataTextColumn FieldName="Description" Name="description" ReadOnly="true" /><dx:GridViewDataTextColumn FieldName="Factor" Name="factor" /><dx:GridViewDataTextColumn FieldName="Code" Name="code" /><dx:GridViewDataTextColumn FieldName="NumberHours" Name="numberHours" /></Columns></dx:ASPxGridView>
    <uc:GenericExport ID="btnExport" runat="server" />
    <dx:ASPxButton ID="ASPxButtonDelete" runat="server" Text="<%$ Resx:Delete %>" OnClick="ASPxButtonDelete_Click" />
</asp:Content>
