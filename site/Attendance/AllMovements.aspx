<%@ Page Language="C#" AutoEventWireup="true" Inherits="AllMovements" MasterPageFile="~/MasterPages/Site.Master" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelStartDate" runat="server" />
    <dx:ASPxDateEdit ID="ASPxDateEditStartDate" runat="server" />
    <dx:ASPxLabel ID="ASPxLabelEndDate" runat="server" />
    <dx:ASPxDateEdit ID="ASPxDateEditEndDate" runat="server" />
    <dx:ASPxButton ID="ASPxButtonConsult" runat="server" OnClick="ASPxButtonConsult_Click" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" KeyFieldName="idMoviments"><Columns><dx:GridViewDataTextColumn FieldName="number" Name="number" /><dx:GridViewDataTextColumn FieldName="name" Name="name" /><dx:GridViewDataDateColumn FieldName="date" Name="date" /><dx:GridViewDataTextColumn FieldName="mtName" Name="mtName" /></Columns></dx:ASPxGridView>
</asp:Content>
