<%@ Page Language="C#" AutoEventWireup="true" Inherits="AuxiliaryTables_Contingents" MasterPageFile="~/MasterPages/Site.Master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" KeyFieldName="IdContingent" OnRowInserting="ASPxGridView1_RowInserting" OnRowDeleting="ASPxGridView1_RowDeleting" OnRowUpdating="ASPxGridView1_RowUpdating" OnRowValidating="ASPxGridView1_RowValidating"><Columns><dx:GridViewCommandColumn Name="buttons" ShowNewButtonInHeader="true" ShowEditButton="true" ShowDeleteButton="true" ShowSelectCheckbox="true"></dx:GridViewCommandColumn><dx:GridViewDataComboBoxColumn FieldName="CalcValues" /><dx:GridViewDataComboBoxColumn FieldName="Period" /><dx:GridViewDataComboBoxColumn FieldName="DaysOrHours" /><dx:GridViewDataTextColumn FieldName="Name" /><dx:GridViewDataTextColumn FieldName="FixedValue" /><dx:GridViewDataTextColumn FieldName="Code" /><dx:GridViewDataTextColumn FieldName="Description" /></Columns></dx:ASPxGridView>
    <dx:ASPxButton ID="ASPxButtonDelete" runat="server" OnClick="ASPxButtonDelete_Click" />
</asp:Content>
