<%@ Page Language="C#" AutoEventWireup="true" Inherits="EditWarning" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Register Src="~/UserControls/GenericExport.ascx" TagPrefix="uc" TagName="GenericExport" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ButtonNew" runat="server" OnClick="ButtonNew_Click" />
    <dx:ASPxGridView ID="ASPxGridViewWarnings" runat="server" KeyFieldName="idWarnings" OnCustomButtonCallback="ASPxGridViewWarnings_CustomButtonCallback" OnRowDeleting="ASPxGridViewWarnings_RowDeleting"><Columns><dx:GridViewCommandColumn Name="buttons"><CustomButtons><dx:GridViewCommandColumnCustomButton ID="processOnServerButtonEdit" Text="<%$ Resx:Edit %>" /><dx:GridViewCommandColumnCustomButton ID="deleteButton" Text="<%$ Resx:Delete %>" /></CustomButtons></dx:GridViewCommandColumn><dx:GridViewDataTextColumn FieldName="publishDate" Name="publishDate" /><dx:GridViewDataTextColumn FieldName="title" Name="title" /></Columns></dx:ASPxGridView>
    <uc:GenericExport ID="btnExport" runat="server" />
</asp:Content>
