<%@ Page Language="C#" AutoEventWireup="true" Inherits="TaskManagement_MachinesList" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Import Namespace="time.track.logic.Resources.Localization" %>
<%@ Register Src="~/UserControls/GenericExport.ascx" TagPrefix="uc" TagName="GenericExport" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ButtonNew" runat="server" OnClick="ButtonNew_Click" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" KeyFieldName="idMachines" OnRowDeleting="ASPxGridView1_RowDeleting"><Columns><dx:GridViewCommandColumn ShowDeleteButton="true"><CustomButtons><dx:GridViewCommandColumnCustomButton ID="editButton" Text="<%$ Resx:Edit %>" /><dx:GridViewCommandColumnCustomButton ID="deleteButton" Text="<%$ Resx:Delete %>" /></CustomButtons></dx:GridViewCommandColumn><dx:GridViewDataTextColumn FieldName="code" Name="code" /><dx:GridViewDataTextColumn FieldName="name" Name="name" /><dx:GridViewDataTextColumn FieldName="activeText" Name="activeText" /><dx:GridViewDataTextColumn Name="EnableDisable"><DataItemTemplate><asp:ImageButton ID="ImageButtonEnable" runat="server" OnCommand="ImageButtonEnable_Command" CommandArgument='<%# Eval("idMachines") + ";" + Eval("name") %>' AlternateText='<%# Resx.Enable %>' /><asp:ImageButton ID="ImageButtonDisable" runat="server" OnCommand="ImageButtonDisable_Command" CommandArgument='<%# Eval("idMachines") + ";" + Eval("name") %>' AlternateText='<%# Resx.EnableDisable %>' /></DataItemTemplate></dx:GridViewDataTextColumn></Columns></dx:ASPxGridView>
    <uc:GenericExport ID="btnExport" runat="server" />
</asp:Content>
