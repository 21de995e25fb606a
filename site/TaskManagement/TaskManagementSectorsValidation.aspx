<%@ Page Language="C#" AutoEventWireup="true" Inherits="TaskManagement_TaskManagementSectorsValidation" MasterPageFile="~/MasterPages/Site.Master" %>
<%@ Register Src="~/UserControls/GenericExport.ascx" TagPrefix="uc" TagName="GenericExport" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContent" runat="server">
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate></ContentTemplate></asp:UpdatePanel>
    <dx:ASPxImage ID="PageHeaderImage" runat="server" />
    <dx:ASPxLabel ID="PageHeaderLabel" runat="server" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxShowApproved" runat="server" OnCheckedChanged="ASPxCheckBoxShowApproved_CheckedChanged" AutoPostBack="true" />
    <dx:ASPxCheckBox ID="ASPxCheckBoxShowAll" runat="server" OnCheckedChanged="ASPxCheckBoxShowAll_CheckedChanged" AutoPostBack="true" />
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" OnHtmlRowPrepared="ASPxGridView1_HtmlRowPrepared" />
    <dx:GridViewCommandColumnCustomButton ID="editButton" runat="server" Text="<%$ Resx:Edit %>" />
    <uc:GenericExport ID="btnExport" runat="server" />
</asp:Content>
