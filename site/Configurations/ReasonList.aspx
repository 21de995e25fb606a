<%@ Page Language="C#" AutoEventWireup="true" Inherits="ReasonList" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Register Src="~/UserControls/GenericExport.ascx" TagPrefix="uc" TagName="GenericExport" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxButton ID="ButtonNew" runat="server" OnClick="ButtonNew_Click" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" KeyFieldName="IdReasons" OnRowDeleting="ASPxGridView1_RowDeleting" OnHtmlDataCellPrepared="ASPxGridViewRules_HtmlDataCellPrepared"><Columns><dx:GridViewCommandColumn Name="buttonscustom"><CustomButtons><dx:GridViewCommandColumnCustomButton ID="editButton" Text="<%$ Resx:Edit %>" /><dx:GridViewCommandColumnCustomButton ID="deleteButton" Text="<%$ Resx:Delete %>" /></CustomButtons></dx:GridViewCommandColumn><dx:GridViewDataTextColumn FieldName="Name" Name="name" /></Columns></dx:ASPxGridView>
    <uc:GenericExport ID="btnExport" runat="server" />
</asp:Content>
