<%@ Page Language="C#" AutoEventWireup="true" Inherits="HolidayList" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Register Src="~/UserControls/GenericExport.ascx" TagPrefix="uc" TagName="GenericExport" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxLabel ID="ASPxLabel4" runat="server" />
    <dx:ASPxComboBox ID="ASPxComboBoxYear" runat="server" OnSelectedIndexChanged="ASPxComboBoxYear_SelectedIndexChanged" AutoPostBack="true" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" KeyFieldName="IdHolidays" OnRowInserting="ASPxGridView1_RowInserting" OnRowDeleting="ASPxGridView1_RowDeleting" OnRowUpdating="ASPxGridView1_RowUpdating" OnRowValidating="ASPxGridView1_RowValidating" OnInitNewRow="ASPxGridView1_InitNewRow"><Columns><dx:GridViewCommandColumn Name="buttons" ShowNewButtonInHeader="true" ShowEditButton="true" ShowSelectCheckbox="true"><CustomButtons><dx:GridViewCommandColumnCustomButton ID="deleteButton" Text="<%$ Resx:Delete %>" /></CustomButtons></dx:GridViewCommandColumn><dx:GridViewDataComboBoxColumn FieldName="HolidayCity" Name="city"><PropertiesComboBox TextField="Name" ValueField="IdCity" /></dx:GridViewDataComboBoxColumn><dx:GridViewDataTextColumn FieldName="Name" Name="name" /><dx:GridViewDataTextColumn FieldName="Description" Name="description" /><dx:GridViewDataTextColumn FieldName="Day" Name="day" /><dx:GridViewDataTextColumn FieldName="Month" Name="month" /><dx:GridViewDataTextColumn FieldName="Year" Name="year" /><dx:GridViewDataTextColumn FieldName="Fixed" Name="fixed" /><dx:GridViewDataTextColumn FieldName="HalfDay" Name="halfDay" /></Columns></dx:ASPxGridView>
    <uc:GenericExport ID="btnExport" runat="server" />
    <dx:ASPxButton ID="ASPxButtonDelete" runat="server" Text="<%$ Resx:Delete %>" OnClick="ASPxButtonDelete_Click" />
</asp:Content>
