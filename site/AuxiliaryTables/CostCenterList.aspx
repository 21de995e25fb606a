<%@ Page Language="C#" AutoEventWireup="true" Inherits="AuxiliaryTables_CostCenterList" MasterPageFile="~/MasterPages/Site.Master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" KeyFieldName="IdCostCenter" OnRowDeleting="ASPxGridView1_RowDeleting"><Columns><dx:GridViewCommandColumn Name="buttonscustom"><CustomButtons><dx:GridViewCommandColumnCustomButton ID="editButton" Text="<%$ Resx:Edit %>" /><dx:GridViewCommandColumnCustomButton ID="deleteButton" Text="<%$ Resx:Delete %>" /></CustomButtons></dx:GridViewCommandColumn><dx:GridViewDataTextColumn FieldName="Name" Name="name" /><dx:GridViewDataTextColumn FieldName="Code" Name="code" /><dx:GridViewDataTextColumn FieldName="Description" Name="description" /></Columns></dx:ASPxGridView>
    <dx:ASPxButton ID="ButtonNew" runat="server" OnClick="ButtonNew_Click" />
</asp:Content>
