<%@ Page Language="C#" AutoEventWireup="true" Inherits="AccessSchedulesList" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Register Src="~/UserControls/GenericExport.ascx" TagPrefix="uc" TagName="GenericExport" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" KeyFieldName="IdAccessSchedules" OnRowInserting="ASPxGridView1_RowInserting" OnRowDeleting="ASPxGridView1_RowDeleting" OnRowUpdating="ASPxGridView1_RowUpdating" OnRowValidating="ASPxGridView1_RowValidating"><Columns><dx:GridViewCommandColumn Name="buttons" ShowNewButtonInHeader="true" ShowEditButton="true" ShowSelectCheckbox="true"><CustomButtons><dx:GridViewCommandColumnCustomButton ID="deleteButton" Text="<%$ Resx:Delete %>" /></CustomButtons></dx:GridViewCommandColumn><dx:GridViewDataTextColumn FieldName="Code" Name="Code" /><dx:GridViewDataTextColumn FieldName="Name" Name="Name" /><dx:GridViewDataTextColumn FieldName="Description" Name="Description" /><dx:GridViewDataTimeEditColumn FieldName="Start" Name="startTime" /><dx:GridViewDataTimeEditColumn FieldName="Stop" Name="endTime" /><dx:GridViewDataCheckColumn FieldName="Enable" Name="Enable" /></Columns></dx:ASPxGridView>
    <uc:GenericExport ID="btnExport" runat="server" />
    <dx:ASPxButton ID="ASPxButtonDelete" runat="server" Text="<%$ Resx:Delete %>" OnClick="ASPxButtonDelete_Click" />
</asp:Content>
