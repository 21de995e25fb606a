<%@ Page Language="C#" AutoEventWireup="true" Inherits="CanteenPlatesList" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Register Src="~/UserControls/SelectionTree.ascx" TagPrefix="uc" TagName="SelectionTree" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ButtonNew" runat="server" OnClick="ButtonNew_Click" />
    <uc:SelectionTree ID="SelectionTree" runat="server" Type="CanteenPlatesType" />
    <dx:ASPxButton ID="ASPxButtonConsult" runat="server" Text="<%$ Resx:Consult %>" OnClick="ASPxButtonConsult_Click" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" KeyFieldName="id" OnRowDeleting="ASPxGridView1_RowDeleting"><Columns><dx:GridViewCommandColumn ShowDeleteButton="true"><CustomButtons><dx:GridViewCommandColumnCustomButton ID="editButton" Text="<%$ Resx:Edit %>" /></CustomButtons></dx:GridViewCommandColumn><dx:GridViewDataTextColumn FieldName="name" Name="name" /><dx:GridViewDataTextColumn FieldName="plateType" Name="typeName" /></Columns></dx:ASPxGridView>
</asp:Content>
