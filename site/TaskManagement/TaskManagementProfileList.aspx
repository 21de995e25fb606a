<%@ Page Language="C#" AutoEventWireup="true" Inherits="TaskManagement_TaskManagementProfileList" MasterPageFile="~/MasterPages/Site.Master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ASPxButtonDelete" runat="server" Text="<%$ Resx:Delete %>" OnClick="ASPxButtonDelete_Click" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" KeyFieldName="IdTaskManagementProfile" OnRowInserting="ASPxGridView1_RowInserting" OnRowDeleting="ASPxGridView1_RowDeleting" OnRowUpdating="ASPxGridView1_RowUpdating" OnRowValidating="ASPxGridView1_RowValidating"><Columns><dx:GridViewCommandColumn ShowSelectCheckbox="true" ShowNewButtonInHeader="true" ShowEditButton="true" ShowDeleteButton="true" /><dx:GridViewDataTextColumn FieldName="Name" Name="Name" /></Columns></dx:ASPxGridView>
</asp:Content>
