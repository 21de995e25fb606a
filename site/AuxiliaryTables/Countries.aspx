<%@ Page Language="C#" AutoEventWireup="true" Inherits="AuxiliaryTables_Countries" MasterPageFile="~/MasterPages/Site.Master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" KeyFieldName="IdCountry" OnRowInserting="ASPxGridView1_RowInserting" OnRowDeleting="ASPxGridView1_RowDeleting" OnRowUpdating="ASPxGridView1_RowUpdating" OnRowValidating="ASPxGridView1_RowValidating" OnHtmlRowPrepared="ASPxGridView1_HtmlRowPrepared"><Columns><dx:GridViewCommandColumn Name="buttons" ShowNewButtonInHeader="true" ShowEditButton="true" ShowSelectCheckbox="true"><CustomButtons><dx:GridViewCommandColumnCustomButton ID="deleteButton" Text="<%$ Resx:Delete %>" /></CustomButtons></dx:GridViewCommandColumn><dx:GridViewDataTextColumn FieldName="Name" Name="name" /></Columns></dx:ASPxGridView>
    <dx:ASPxButton ID="ASPxButtonDelete" runat="server" Text="<%$ Resx:Delete %>" OnClick="ASPxButtonDelete_Click" />
</asp:Content>
