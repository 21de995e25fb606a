<%@ Page Language="C#" AutoEventWireup="true" Inherits="TimeZoneScheduleList" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Register Src="~/UserControls/GenericExport.ascx" TagPrefix="uc" TagName="GenericExport" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ButtonNew" runat="server" OnClick="ButtonNew_Click" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" KeyFieldName="IdTimeZones" OnRowDeleting="ASPxGridView1_RowDeleting" OnRowUpdating="ASPxGridView1_RowUpdating" OnRowValidating="ASPxGridView1_RowValidating"><Columns><dx:GridViewCommandColumn ShowEditButton="true"><CustomButtons><dx:GridViewCommandColumnCustomButton ID="seeButton" Text="<%$ Resx:SeeDetails %>" /><dx:GridViewCommandColumnCustomButton ID="gridEditButton" Text="<%$ Resx:Edit %>" /><dx:GridViewCommandColumnCustomButton ID="deleteButton" Text="<%$ Resx:Delete %>" /></CustomButtons></dx:GridViewCommandColumn><dx:GridViewDataTextColumn FieldName="Name" Name="Name" /><dx:GridViewDataCheckColumn FieldName="Active" Name="Active" /></Columns></dx:ASPxGridView>
    <uc:GenericExport ID="btnExport" runat="server" />
</asp:Content>
