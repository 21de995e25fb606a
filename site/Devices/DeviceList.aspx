<%@ Page Language="C#" AutoEventWireup="true" Inherits="DeviceList" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Register Src="~/UserControls/GenericExport.ascx" TagPrefix="uc" TagName="GenericExport" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ASPxButtonImportMobileMovements" runat="server" Text="<%$ Resx:ImportMovements %>" OnClick="ASPxButtonImportMobileMovements_Click" />
    <dx:ASPxButton ID="ButtonNew" runat="server" OnClick="ButtonNew_Click" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" KeyFieldName="IdDevices" OnRowDeleting="ASPxGridView1_RowDeleting"><Columns><dx:GridViewCommandColumn Name="buttonscustom"><CustomButtons><dx:GridViewCommandColumnCustomButton ID="editButton" Text="<%$ Resx:Edit %>" /><dx:GridViewCommandColumnCustomButton ID="deleteButton" Text="<%$ Resx:Delete %>" /></CustomButtons></dx:GridViewCommandColumn><dx:GridViewDataTextColumn FieldName="Number" Name="number" /><dx:GridViewDataTextColumn FieldName="Name" Name="name" /><dx:GridViewDataColumn Name="commands"><DataItemTemplate><asp:ImageButton ID="ImageRestartDevice" runat="server" CommandArgument='<%# Eval("IdDevices") %>' OnCommand="ImageRestartDevice_Command" AlternateText='<%# time.track.logic.Resources.Localization.Resx.Restart %>' /><asp:ImageButton ID="ImageImportMovements" runat="server" CommandArgument='<%# Eval("IdDevices") %>' OnCommand="ImageImportMovements_Command" AlternateText='<%# time.track.logic.Resources.Localization.Resx.ImportMovements %>' /><asp:ImageButton ID="ImageImportEmployees" runat="server" CommandArgument='<%# Eval("IdDevices") %>' OnCommand="ImageImportEmployees_Command" AlternateText='<%# time.track.logic.Resources.Localization.Resx.ImportEmployees %>' /></DataItemTemplate></dx:GridViewDataColumn></Columns></dx:ASPxGridView>
    <uc:GenericExport ID="btnExport" runat="server" />
</asp:Content>
