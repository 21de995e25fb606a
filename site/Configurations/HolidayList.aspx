<%@ Page Language="C#" AutoEventWireup="true" Inherits="HolidayList" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Register Src="~/UserControls/GenericExport.ascx" TagPrefix="uc" TagName="GenericExport" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxLabel ID="ASPxLabel4" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxYear" runat="server" OnSelectedIndexChanged="ASPxComboBoxYear_SelectedIndexChanged" AutoPostBack="true" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" KeyFieldName="IdHolidays" OnRowInserting="ASPxGridView1_RowInserting" OnRowDeleting="ASPxGridView1_RowDeleting" OnRowUpdating="ASPxGridView1_RowUpdating" OnRowValidating="ASPxGridView1_RowValidating" OnInitNewRow="ASPxGridView1_InitNewRow"><Columns><dx:GridViewCommandColumn Name="buttons" ShowNewButtonInHeader="true" ShowEditButton="true" ShowDeleteButton="true" ShowSelectCheckbox="true"><CustomButtons><dx:GridViewCommandColumnCustomButton ID="deleteButton" /></CustomButtons></dx:GridViewCommandColumn><dx:GridViewDataComboBoxColumn FieldName="HolidayCity"><PropertiesComboBox TextField="Name" ValueField="IdCity" /></dx:GridViewDataComboBoxColumn><dx:GridViewDataTextColumn FieldName="Name" /><dx:GridViewDataTextColumn FieldName="Description" /><dx:GridViewDataTextColumn FieldName="Day" /><dx:GridViewDataTextColumn FieldName="Month" /><dx:GridViewDataTextColumn FieldName="Year" /><dx:GridViewDataTextColumn FieldName="Fixed" /><dx:GridViewDataTextColumn FieldName="HalfDay" /></Columns></dx:ASPxGridView>
    <uc:GenericExport ID="btnExport" runat="server" />
    <dx:ASPxButton ID="ASPxButtonDelete" runat="server" Text="<%$ Resx:Delete %>" OnClick="ASPxButtonDelete_Click" />
</asp:Content>
